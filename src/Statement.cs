/// <summary>
/// Stores a statement's name, its argument objects and a types string.
/// </summary>
public class Statement {
    public string Types;
    public object[] Args;
    public string Name;

    public Statement(string name, object[] args, string types) {
        Name = name;
        Args = args;
        Types = types;
    }
}
