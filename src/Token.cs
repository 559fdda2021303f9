/// <summary>
/// Holds one token's type, text and position as given.
/// </summary>
public class Token {

    public int Pos;
    public string Value;
    public string Type;

    public Token(string ttype, string value, int pos) {
        Type = ttype;
        Value = value;
        Pos = pos;
    }
}
