/// <summary>
/// Binds a variable name to an expression and takes that expression's type.
/// </summary>
public class VariableSymbol {
    public string Type;
    public BoundExpression Expression;
    public string Name;

    public VariableSymbol(string name, BoundExpression expression) {
        Name = name;
        this.Expression = expression;
        // The expression must not be null, and later changes to its Type are not seen here.
        Type = expression.Type;
    }
}
