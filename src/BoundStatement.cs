/// <summary>
/// Stores a statement's name, its argument objects and a type string.
/// </summary>
public class BoundStatement {
    public string Type;
    public object[] Args;
    public string Name;

    public BoundStatement(string name, object[] args, string ttype) {
        Name = name;
        Args = args;
        Type = ttype;
    }
}
