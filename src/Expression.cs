/// <summary>
/// Stores one untyped expression-tree node; here Type holds the node kind passed as etype.
/// </summary>
public class Expression {
    public Expression Right;
    public Expression Left;
    public object Value;
    public string Type;

    public Expression(string etype, object val, Expression left, Expression right) {
        Type = etype;
        Value = val;
        Left = left;
        Right = right;
    }
}
