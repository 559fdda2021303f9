/// <summary>
/// Stores one typed expression-tree node: a kind, a value, left and right children and a result
/// type.
/// </summary>
public class BoundExpression {
    public string Type;
    public BoundExpression Right;
    public BoundExpression Left;
    public object Value;
    public string eType;

    /// <summary>
    /// etype sets the node kind in eType, and ttype sets the result type in Type.
    /// </summary>
    public BoundExpression(string etype, object val, BoundExpression left, BoundExpression right, string ttype) {
        eType = etype;
        Value = val;
        Left = left;
        Right = right;
        Type = ttype;
    }
}
