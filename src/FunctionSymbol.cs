/// <summary>
/// Describes a function by name, type string, parameter list and main flag, and looks up its
/// parameters by name or by position.
/// </summary>
public class FunctionSymbol {
    public BoundStatement[] BStatements;
    public bool IsMain;
    public string Type;
    public ParameterSymbol[] Parameters;
    public string Name;

    public int GetParamIndex(string name) {
        // Scans in order with static object.Equals, so the first matching name wins and a null
        // name matches a null parameter name.
        for (int i = 0, j = Parameters.Length; i < j; i++) {
            if (Equals(Parameters[i].Name, name)) {
                return i;
            }
        }

        // -1 signals that no parameter has this name.
        return -1;
    }

    public int GetParamAmount() {
        return Parameters.Length;
    }

    public ParameterSymbol GetParam(int index) {
        return Parameters[index];
    }

    public FunctionSymbol(string name, ParameterSymbol[] parameters, string ftype, bool ismain) {
        Name = name;
        Parameters = parameters;
        Type = ftype;
        IsMain = ismain;
        // Starts as an empty array, not null.
        BStatements = new BoundStatement[0];
    }
}
