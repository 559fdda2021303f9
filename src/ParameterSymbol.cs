/// <summary>
/// Pairs a parameter name with its type string.
/// </summary>
public class ParameterSymbol {
    public string Type;
    public string Name;

    public ParameterSymbol(string name, string ptype) {
        Name = name;
        Type = ptype;
    }
}
