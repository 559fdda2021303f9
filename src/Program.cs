/// <summary>
/// Interprets a small function-based language read from a source file by running it through four
/// stages that share static state. Lex turns the text in Code into Tokens, Parse builds Statement
/// trees from them, Bind resolves names and checks types to fill FunctionSymbols with bound bodies,
/// and Evaluate walks those bound statements starting at the function marked main. The stages share
/// one Pointer, which indexes characters of Code while lexing and tokens while parsing, so they
/// must run in that order. Statements carry their children in object arrays whose kinds are spelled
/// out by a parallel Types string. Nearly every error prints a message and ends the process with
/// Environment.Exit(0), so code after those exits is not reached.
/// </summary>
public static class Program{
    /// <summary>
    /// Shared cursor: Lex uses it as a character index into Code, and Parse and its helpers reuse
    /// it as an index into Tokens after Parse sets it back to 0.
    /// </summary>
    internal static int Pointer;
    /// <summary>
    /// Filled by Lex in source order, including whitespace and comment tokens, and closed by one
    /// EOF token that the parser loops and Skip stop on.
    /// </summary>
    internal static Token[] Tokens;
    /// <summary>
    /// Top-level function statements from Parse; Bind rejects any entry whose Name is not "func".
    /// </summary>
    internal static Statement[] Statements;
    /// <summary>
    /// Starts with the built-in print symbol at index 0, added in Main; Bind appends one symbol per
    /// parsed function in source order and later stores each body's bound statements on it. Name
    /// lookups take the first match.
    /// </summary>
    internal static FunctionSymbol[] FunctionSymbols;
    /// <summary>
    /// Reserved words; a lexed word found here gets the token type word + "kw", e.g. "loop" becomes
    /// "loopkw".
    /// </summary>
    internal static string[] Keywords;
    internal static string Code;
    /// <summary>
    /// Returns a new array one element longer with item at the end, since Array.Resize replaces the
    /// reference it is given; callers must assign the result back, as in x = x.Push(y), or the item
    /// is lost.
    /// </summary>
    private static T[] Push<T>(this T[] arr, T item){
		System.Array.Resize(ref arr, arr.Length + 1);
		arr[arr.Length - 1] = item;
		return arr;
	}
    /// <summary>
    /// Linear search for the first symbol whose IsMain flag was set by CreateFunctionSymbol
    /// (declared return type "main"); if none exists the run ends with a message.
    /// </summary>
    private static FunctionSymbol MainFunction(){
		for(int a = 0; a < Program.FunctionSymbols.Length; a = a + 1){
			if(Program.FunctionSymbols[a].IsMain){
				return Program.FunctionSymbols[a];
			};
		};
		sys.sys.Print("[!] File doesnt have Main Function!");
		System.Environment.Exit(0);
		return Program.FunctionSymbols[0];
	}
    /// <summary>
    /// Maps a lexed word to its token type: a reserved word gets "kw" appended, and anything else
    /// is "identifier".
    /// </summary>
    private static string IdentifyKeyword(string kw){
		for(int a = 0; a < Program.Keywords.Length; a = a + 1){
			if(Program.Keywords[a] == kw){
				return Program.Keywords[a] + "kw";
			};
		};
		return "identifier";
	}
    /// <summary>
    /// Parses "return;" or "return &lt;expr&gt;;" into a Statement named by the keyword's value
    /// with one argument: the expression (type "e") or null (type "n"). BindReturnStatement relies
    /// on that null to tell a bare return apart.
    /// </summary>
    private static Statement ParseReturn(){
		Token r = Program.Consume("returnkw");
		object[] args = new object[0];
		string types = "";
		// Moves past whitespace and comments so the semicolon test looks at the next real token.
		Program.Skip();
		if(Program.Cur().Type != "semicolon"){
		    args = args.Push(Program.ParseExpression());
		    types = types + "e";
		} else {
		    args = args.Push(null); 
            types = types + "n";
		}
		Program.Consume("semicolon");
		return new Statement(r.Value, args, types);
	}
    /// <summary>
    /// Returns the one-character string at Pointer + offset; callers check EOF first, since
    /// Substring throws past the end of Code.
    /// </summary>
    private static string Peek(int offset){
		return Program.Code.Substring(Program.Pointer + offset, 1);
	}
    /// <summary>
    /// Two passes: the first creates a symbol for every top-level function and the second binds
    /// bodies, so a call can name a function declared later in the file.
    /// </summary>
    private static void Bind(){
		for(int a = 0; a < Program.Statements.Length; a = a + 1){
			if(Program.Statements[a].Name == "func"){
				Program.FunctionSymbols = Program.FunctionSymbols.Push(Program.CreateFunctionSymbol(Program.Statements[a].Args));
			} else {
				sys.sys.Print("[!] Only Function Statements are allowed globally!");
				System.Environment.Exit(0);
			};
		};
		for(int b = 0; b < Program.Statements.Length; b = b + 1){
			Program.BindFunctionStatement(Program.Statements[b]);
		};
	}
    private static BoundExpression BindVariableExpression(Expression ex, FunctionSymbol fn){
		int idx = fn.GetParamIndex(System.Convert.ToString(ex.Value));
		if(idx == -1){
			sys.sys.Print("[!] Couldnt find Variable " + System.Convert.ToString(ex.Value) + "!");
			System.Environment.Exit(0);
			return new BoundExpression("", "", null, null, "");
		};
		ParameterSymbol param = fn.GetParam(idx);
		return new BoundExpression("parameter", idx, null, null, param.Type);
	}
    /// <summary>
    /// Checks a return against the function's declared type: a non-void function needs a value, a
    /// void one must not have one, and a value's bound type must equal the function type exactly. A
    /// function declared with type main was given type bool, so its return must be a bool.
    /// </summary>
    private static BoundStatement BindReturnStatement(Statement stmt, FunctionSymbol fn){
		object[] args = stmt.Args;
		bool isNil = args[0] == null;
		BoundExpression value = null;
		if(!isNil){
			// Binding comes before the checks so value.Type is available for the type comparison
			// below.
			value = Program.BindExpression((Expression)args[0], fn);
		};
		if((fn.Type != "void") & isNil){
			sys.sys.Print("[!] Return is missing a value!");
			System.Environment.Exit(0);
			return new BoundStatement("", new object[0], "");
		};
		if((fn.Type == "void") & !isNil){
			sys.sys.Print("[!] Return isnt supposed to return something in void function!");
			System.Environment.Exit(0);
			return new BoundStatement("", new object[0], "");
		};
		// The && guards value.Type, because value is non-null only when isNil is false.
		if((!isNil && (fn.Type != value.Type))){
			sys.sys.Print("[!] Return type doesnt match type of Function!");
			System.Environment.Exit(0);
			return new BoundStatement("", new object[0], "");
		};
		return new BoundStatement("return", new object[] {
			value
		}, fn.Type);
	}
    /// <summary>
    /// Parses "func name(params): type { ... }" into four arguments in fixed order, types "tsts":
    /// name token, params statement, return-type token and body block. CreateFunctionSymbol reads
    /// indexes 0 to 2 and BindFunctionStatement reads index 3, so this order must stay.
    /// </summary>
    private static Statement ParseFunction(){
		Token func = Program.Consume("funckw");
		object[] args = new object[0];
		string types = "";
		args = args.Push(Program.Consume("identifier"));
		types = types + "t";
		Program.Consume("openparenthesis");
		// An empty parameter list still gets an empty "params" statement so the argument positions
		// stay the same.
		if(Program.Cur().Type == "identifier"){
			args = args.Push(Program.ParseParameters());
			types = types + "s";
		} else {
			args = args.Push(new Statement("params", new object[0], ""));
			types = types + "s";
		};
	    Program.Consume("closeparenthesis");
        Program.Consume("colon");
        args = args.Push(Program.Consume("identifier"));
		types = types + "t";
		args = args.Push(Program.ParseBlockStatement());
		types = types + "s";
		return new Statement(func.Value, args, types);
	}
    /// <summary>
    /// Skips from the '#' to the next line feed (character 10) or end of input and yields an empty
    /// token value; Lex steps over the line feed itself after this returns.
    /// </summary>
    private static string LexComment(){
		Program.Step(1);
		while(!Program.EOF() && Program.Current() != sys.sys.Char(10)){
			Program.Step(1);
			if(Program.EOF()){
				return "";
			};
		};
		return "";
	}
    /// <summary>
    /// Returns the greatest string length in arr, or 0 for an empty array; Main uses it to pad the
    /// token dump into columns.
    /// </summary>
    private static int LongestInList(string[] arr){
		int len = 0;
		for(int a = 0; a < arr.Length; a = a + 1){
			if(arr[a].Length > len){
				len = arr[a].Length;
			};
		};
		return len;
	}
    /// <summary>
    /// Returns the first symbol with the given name and ends the run with a message when none
    /// matches.
    /// </summary>
    private static FunctionSymbol GetFunctionSymbol(string name){
		for(int a = 0; a < Program.FunctionSymbols.Length; a = a + 1){
			if(Program.FunctionSymbols[a].Name == name){
				return Program.FunctionSymbols[a];
			};
		};
		sys.sys.Print("[!] Could not find Function " + name);
		System.Environment.Exit(0);
		return Program.FunctionSymbols[0];
	}
    /// <summary>
    /// Same search as GetFunctionSymbol, but reports absence with false instead of ending the run.
    /// </summary>
    private static bool FunctionExists(string name){
		for(int a = 0; a < Program.FunctionSymbols.Length; a = a + 1){
			if(Program.FunctionSymbols[a].Name == name){
				return true;
			};
		};
		return false;
	}
    /// <summary>
    /// Turns a parsed expression into a typed BoundExpression: literals keep their value and get
    /// their own type name, variables become parameter references, and calls are bound through
    /// BindCallExpression. Anything else, including the "nil" expression ParseExpression yields on
    /// unexpected tokens, ends the run.
    /// </summary>
    private static BoundExpression BindExpression(Expression ex, FunctionSymbol fn){
		if(ex.Type == "string"){
			return new BoundExpression("string", ex.Value, null, null, "string");
		};
		if(ex.Type == "int"){
			return new BoundExpression("int", ex.Value, null, null, "int");
		};
		if(ex.Type == "bool"){
			return new BoundExpression("bool", ex.Value, null, null, "bool");
		};
		if(ex.Type == "variable"){
			return Program.BindVariableExpression(ex, fn);
		};
		if(ex.Type == "call"){
			return Program.BindCallExpression(ex, fn);
		};
		sys.sys.Print("[!] Expecting Expression, got: " + ex.Type);
		System.Environment.Exit(0);
		return new BoundExpression("", "", null, null, "");
	}
    /// <summary>
    /// Resolves the called function by name, checks the argument count, then binds each argument in
    /// the caller's scope and requires its type to equal the parameter type at the same position.
    /// The result's Args are [callee symbol, array of bound arguments], and its type is the
    /// callee's return type.
    /// </summary>
    private static BoundStatement BindCallStatement(Statement stmt, FunctionSymbol fn){
		object[] args = stmt.Args;
		FunctionSymbol func = Program.GetFunctionSymbol(((Token)args[0]).Value);
		Statement fargs = (Statement)args[1];
		int argCount = func.GetParamAmount();
		// The count is checked before the loop so that GetParam(a) below stays within the callee's
		// parameter list.
		if(fargs.Args.Length != argCount){
			sys.sys.Print("[!] Wrong Number of Arguments! Function " + func.Name + " expected " + System.Convert.ToString(argCount) + " Args but got " + System.Convert.ToString(fargs.Args.Length) + "!");
			System.Environment.Exit(0);
		};
		object[] nargs = new object[0];
		object[] bargs = new object[0];
		object[] sparams = fargs.Args;
		nargs = nargs.Push(func);
		for(int a = 0; a < sparams.Length; a = a + 1){
			BoundExpression param = Program.BindExpression((Expression)sparams[a], fn);
			if(param.Type != func.GetParam(a).Type){
				// Argument numbers in this message start at 0, so a wrong first argument reads
				// "Argument Nr 0".
				sys.sys.Print("[!] Function " + func.Name + " expects a " + func.GetParam(a).Type + " as Argument Nr " + System.Convert.ToString(a) + ". (Got: " + param.Type + ")");
				System.Environment.Exit(0);
			};
			bargs = bargs.Push(param);
		};
		nargs = nargs.Push(bargs);
		return new BoundStatement("call", nargs, func.Type);
	}
    /// <summary>
    /// Advances past consecutive whitespace and comment tokens; it stops at the EOF token, which is
    /// neither, so it cannot run off the end of Tokens.
    /// </summary>
    private static void Skip(){
		while((Program.Cur().Type == "whitespace") | (Program.Cur().Type == "comment")){
			Program.Step(1);
		};
	}
    /// <summary>
    /// Reuses BindCallStatement for lookup and checks, then rejects void callees because an
    /// expression must produce a value; the bound value is [callee, bound arguments] and its type
    /// is the callee's return type.
    /// </summary>
    private static BoundExpression BindCallExpression(Expression ex, FunctionSymbol fn){
		BoundStatement stmt = Program.BindCallStatement((Statement)ex.Value, fn);
		object[] args = stmt.Args;
		FunctionSymbol func = (FunctionSymbol)args[0];
		object[] fargs = (object[])args[1];
		if(stmt.Type == "void"){
			sys.sys.Print("[!] Cant use void Function as Expression!");
			System.Environment.Exit(0);
			return new BoundExpression("", "", null, null, "");
		};
		object[] nargs = new object[2];
		nargs[0] = func;
		nargs[1] = fargs;
		return new BoundExpression("call", nargs, null, null, stmt.Type);
	}
    /// <summary>
    /// Binds every statement of a nested block in order; the block itself has type void.
    /// </summary>
    private static BoundStatement BindBlockStatement(Statement stmt, FunctionSymbol fn){
		object[] args = stmt.Args;
		object[] bstmts = new object[0];
		for(int a = 0; a < args.Length; a = a + 1){
			bstmts = bstmts.Push(Program.BindStatement((Statement)args[a], fn));
		};
		return new BoundStatement("block", bstmts, "void");
	}
    private static void Step(int amount){
		Program.Pointer = Program.Pointer + amount;
	}
    /// <summary>
    /// Collects each token's Value in order; Main uses it to size the value column of the token
    /// dump.
    /// </summary>
    private static string[] GetValues(Token[] arr){
		string[] res = new string[0];
		for(int a = 0; a < arr.Length; a = a + 1){
			res = res.Push(arr[a].Value);
		};
		return res;
	}
    /// <summary>
    /// True only for a single lowercase letter a–z, so words cannot contain digits or underscores:
    /// "ab1" lexes as identifier "ab" followed by int "1", and an uppercase letter hits the
    /// unknown-symbol error in Lex.
    /// </summary>
    private static bool isLetter(string @char){
		string str = "abcdefghijklmnopqrstuvwxyz";
		for(int a = 0; a < str.Length; a = a + 1){
			if(str.Substring(a, 1) == @char){
				return true;
			};
		};
		return false;
	}
    private static Token Cur(){
		return Program.PeekToken(0);
	}
    /// <summary>
    /// Skips whitespace and comments, then requires the current token to have the given type. On a
    /// match it advances and returns that token through PeekToken(-1); otherwise it reports the
    /// expected and actual types with a line number and exits.
    /// </summary>
    private static Token Consume(string name){
		Program.Skip();
		if(Program.Cur().Type == name){
			Program.Step(1);
			return Program.PeekToken(-1);
		};
		sys.sys.Print("[!] Exprected Token " + name + " but got: " + Program.Cur().Type + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
		System.Environment.Exit(0);
		return null;
	}
    private static object EvaluateExpression(BoundExpression ex, object[] @params){
		if(ex.eType == "string"){
			return ex.Value;
		};
		if(ex.eType == "int"){
			return ex.Value;
		};
		if(ex.eType == "bool"){
			return ex.Value;
		};
		if(ex.eType == "parameter"){
			return @params[System.Convert.ToInt32(ex.Value)];
		};
		if(ex.eType == "call"){
			object[] args = (object[])ex.Value;
			// Arguments are evaluated against the caller's @params before the callee runs with its
			// own new array.
			return Program.EvaluateFunction((FunctionSymbol)args[0], Program.EvaluateParams((object[])args[1], null, @params));
		};
		// This path prints but does not exit, and the caller receives null.
		sys.sys.Print("[!] Couldnt Evaluate Expression: " + ex.Type);
		return null;
	}
    /// <summary>
    /// Parses one primary expression: a string, int, true, false, call or variable, with no
    /// operators. A call is recognised only when "(" directly follows the name with no whitespace
    /// token between them, because PeekToken(1) looks at the very next raw token.
    /// </summary>
    private static Expression ParseExpression(){
		Program.Skip();
		if(Program.Cur().Type == "string"){
			return new Expression("string", Program.Consume("string").Value, null, null);
		};
		if(Program.Cur().Type == "int"){
			// Convert.ToInt32 converts the digit text here, so a literal beyond Int32 range throws
			// an OverflowException.
			return new Expression("int", System.Convert.ToInt32(Program.Consume("int").Value), null, null);
		};
		if(Program.Cur().Type == "truekw"){
			// The bool value comes from comparing the keyword text, so truekw gives true and
			// falsekw gives false.
			return new Expression("bool", Program.Consume("truekw").Value == "true", null, null);
		};
		if(Program.Cur().Type == "falsekw"){
			return new Expression("bool", Program.Consume("falsekw").Value == "true", null, null);
		};
		if((Program.Cur().Type == "identifier") && (Program.PeekToken(1).Type == "openparenthesis")){
			return new Expression("call", Program.ParseCall(true), null, null);
		};
		if(Program.Cur().Type == "identifier"){
			return new Expression("variable", Program.Consume("identifier").Value, null, null);
		};
		// Any other token yields a "nil" expression without consuming anything; binding later
		// rejects it.
		return new Expression("nil", null, null, null);
	}
    /// <summary>
    /// Collects each token's Type; Main uses it to size the type column.
    /// </summary>
    private static string[] GetTypes(Token[] arr){
		string[] res = new string[0];
		for(int a = 0; a < arr.Length; a = a + 1){
			res = res.Push(arr[a].Type);
		};
		return res;
	}
    private static object[] EvaluateParams(object[] paramsarr, FunctionSymbol fn, object[] @params){
		object[] res = new object[0];
		for(int a = 0; a < paramsarr.Length; a = a + 1){
			res = res.Push(Program.EvaluateExpression((BoundExpression)paramsarr[a], @params));
		};
		return res;
	}
    /// <summary>
    /// Binds the count expression and then the body block, giving Args [count, body] for
    /// EvaluateStatement.
    /// </summary>
    private static BoundStatement BindLoopStatement(Statement stmt, FunctionSymbol fn){
		object[] bargs = new object[0];
		object[] args = stmt.Args;
		bargs = bargs.Push(Program.BindExpression((Expression)args[0], fn));
		bargs = bargs.Push(Program.BindStatement((Statement)args[1], fn));
		return new BoundStatement("loop", bargs, "void");
	}
    /// <summary>
    /// Parses "name: type" pairs separated by commas up to, but not consuming, the closing
    /// parenthesis. The tokens are stored flat as name, type, name, type (types "tttt"), which
    /// CreateFunctionSymbol reads two at a time; type names are plain identifier tokens.
    /// </summary>
    private static Statement ParseParameters(){
		object[] args = new object[0];
		string types = "";
		while(true){
			Program.Skip();
			if(Program.Cur().Type == "EOF"){
				sys.sys.Print("[!] Unterminated Parenthesis!" + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
				System.Environment.Exit(0);
			};
			if(Program.Cur().Type == "closeparenthesis"){
				break;
			};
			args = args.Push(Program.Consume("identifier"));
			types = types + "t";
			Program.Consume("colon");
			args = args.Push(Program.Consume("identifier"));
			types = types + "t";
			Program.Skip();
			// A comma is required between pairs but not before ")"; after a comma the loop
			// re-checks for ")", so "(a: int,)" is also accepted.
			if(Program.Cur().Type != "closeparenthesis"){
				Program.Consume("comma");
			};
		};
		return new Statement("params", args, types);
	}
    /// <summary>
    /// Returns the token at Pointer + offset without skipping, so offsets count whitespace tokens
    /// too.
    /// </summary>
    private static Token PeekToken(int offset){
		return Program.Tokens[Program.Pointer + offset];
	}
    /// <summary>
    /// Reads a maximal run of lowercase letters starting at the current character.
    /// </summary>
    private static string LexKeyword(){
		string res = "";
		while(!Program.EOF() && Program.isLetter(Program.Current())){
			res = res + Program.Current();
			Program.Step(1);
		};
		return res;
	}
    /// <summary>
    /// Same search as GetFunctionSymbol, but returns the array position so the stored symbol can be
    /// updated in place.
    /// </summary>
    private static int GetFunctionSymbolIndex(string name){
		for(int a = 0; a < Program.FunctionSymbols.Length; a = a + 1){
			if(Program.FunctionSymbols[a].Name == name){
				return a;
			};
		};
		sys.sys.Print("[!] Could not find Function " + name);
		System.Environment.Exit(0);
		return -1;
	}
    /// <summary>
    /// Runs one bound statement and signals a return with a non-null result, where null means keep
    /// going. A non-void return gives the expression's value, while a void return gives true as a
    /// marker so enclosing blocks and loops still stop.
    /// </summary>
    private static object EvaluateStatement(BoundStatement stmt, FunctionSymbol fn, object[] @params){
		object[] args = stmt.Args;
		if(stmt.Name == "call"){
			// A call used as a statement discards its result.
			Program.EvaluateFunction((FunctionSymbol)args[0], Program.EvaluateParams((object[])args[1], fn, @params));
			return null;
		};
		if(stmt.Name == "return"){
			if(fn.Type != "void"){
				return Program.EvaluateExpression((BoundExpression)args[0], @params);
			} else {
				sys.sys.Print("void return");
				return true;
			}
		};
		if(stmt.Name == "block"){
			for(int a = 0; a < args.Length; a = a + 1){
				object value = Program.EvaluateStatement((BoundStatement)args[a], fn, @params);
				if(value != null){
					return value;
				};
			};
		} else if(stmt.Name == "loop"){
			// The count is evaluated once before the first pass; a count of 3 runs the body for c
			// = 0, 1, 2, and zero or a negative count runs it not at all.
			for(int b = System.Convert.ToInt32(Program.EvaluateExpression((BoundExpression)args[0], @params)), c = 0; c < b; c = c + 1){
				object value = Program.EvaluateStatement((BoundStatement)args[1], fn, @params);
				if(value != null){
					return value;
				};
			};
		};
		return null;
	}
    /// <summary>
    /// Parses "{ statements }", storing each inner statement with type "s"; reaching EOF before the
    /// closing brace ends the run with a line number.
    /// </summary>
    private static Statement ParseBlockStatement(){
		Program.Consume("openbrace");
		object[] stmts = new object[0];
		string types = "";
		while(true){
			Program.Skip();
			if(Program.Cur().Type == "EOF"){
				sys.sys.Print("[!] Unterminated CodeBlock!" + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
				System.Environment.Exit(0);
			};
			if(Program.Cur().Type == "closebrace"){
				break;
			};
			stmts = stmts.Push(Program.ParseStatement());
			types = types + "s";
		};
		Program.Consume("closebrace");
		return new Statement("block", stmts, types);
	}
    /// <summary>
    /// Pointer goes back to 0 because Lex left it at the end of Code, and from here on it indexes
    /// Tokens. Only func declarations are accepted at top level.
    /// </summary>
    private static void Parse(){
		Program.Pointer = 0;
		while(Program.Cur().Type != "EOF"){
			Program.Skip();
			if(Program.Cur().Type == "funckw"){
				Program.Statements = Program.Statements.Push(Program.ParseFunction());
			} else {
			    // Trailing whitespace or comments were skipped above, so reaching EOF here ends
			    // parsing normally.
			    if(Program.Cur().Type == "EOF"){
                    return;
			    };
				sys.sys.Print("[!] Only functions are allowed globally! Got: " + Program.Cur().Type + " [Line: " +
				          System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
				System.Environment.Exit(0);
			}
		};
	}
    /// <summary>
    /// Chooses a statement by its first token: a name immediately followed by "(" is a call,
    /// returnkw a return and loopkw a loop. Any other token, including reserved words such as forkw
    /// and whilekw, ends the run.
    /// </summary>
    private static Statement ParseStatement(){
            Program.Skip();
			if((Program.Cur().Type == "identifier") & (Program.PeekToken(1).Type == "openparenthesis")){
				return Program.ParseCall(false);
			}else if (Program.Cur().Type == "returnkw"){
			    return Program.ParseReturn();
			}else if (Program.Cur().Type == "loopkw"){
			    return Program.ParseLoop();
			};
			sys.sys.Print("[!] Exprected Statement, got: " + Program.Cur().Type + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
			System.Environment.Exit(0);
			return new Statement("nil", new object[0], "");
	}
    /// <summary>
    /// True only for a single character 0–9.
    /// </summary>
    private static bool isDigit(string @char){
		string str = "1234567890";
		for(int a = 0; a < str.Length; a = a + 1){
			if(str.Substring(a, 1) == @char){
				return true;
			};
		} ;
		return false;
	}
    /// <summary>
    /// Binds the statements of a function's body (argument 3 of the func statement) with the symbol
    /// found by name, then stores the array on that symbol in FunctionSymbols, where
    /// EvaluateFunction reads it.
    /// </summary>
    private static void BindFunctionStatement(Statement stmt){
		object[] args = stmt.Args;
		object[] sstmts = ((Statement)args[3]).Args;
		FunctionSymbol func = Program.GetFunctionSymbol(((Token)args[0]).Value);
		BoundStatement[] bstmts = new BoundStatement[0];
		for(int a = 0; a < sstmts.Length; a = a + 1){
			bstmts = bstmts.Push(Program.BindStatement((Statement)sstmts[a], func));
		};
		Program.FunctionSymbols[Program.GetFunctionSymbolIndex(((Token)args[0]).Value)].BStatements = bstmts;
	}
    /// <summary>
    /// Parses "loop (count) { body }" into [expression, block], types "es".
    /// </summary>
    private static Statement ParseLoop(){
		object[] args = new object[0];
		string types = "";
		Program.Consume("loopkw");
		Program.Consume("openparenthesis");
		args = args.Push(Program.ParseExpression());
		types = types + "e";
		Program.Consume("closeparenthesis");
		args = args.Push(Program.ParseBlockStatement());
		types = types + "s";
		return new Statement("loop", args, types);
	}
    private static string Current(){
		return Program.Peek(0);
	}
    /// <summary>
    /// print is handled natively by name; any other function runs its bound statements in order
    /// until one signals a return. A non-void function gives back that value, a void one gives
    /// null, and falling off the end also gives null.
    /// </summary>
    private static object EvaluateFunction(FunctionSymbol fn, object[] @params){
		if(fn.Name == "print"){
			return Program.EvaluatePrint(@params);
		};
		BoundStatement[] bstmts = fn.BStatements;
		for(int a = 0; a < bstmts.Length; a = a + 1){
			object value = Program.EvaluateStatement(bstmts[a], fn, @params);
			if(value == null){
				continue;
			};

			if(fn.Type != "void"){
				return value;
			} else {
				return null;
            }
		};
		return null;
	}
    /// <summary>
    /// Reads from after the opening double quote (character 34) up to the next one and returns the
    /// text between; with no escapes, a string cannot contain a double quote. The closing quote is
    /// stepped over at the end.
    /// </summary>
    private static string LexString(){
		Program.Step(1);
		string res = "";
		// When EOF is true the || short-circuits, so Current() is not read past the end; the body
		// then reports the unterminated literal.
		while(Program.EOF() || Program.Current() != sys.sys.Char(34)){
			if(Program.EOF()){
				sys.sys.Print("[!] Unterminated string literal!" + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Pointer)) + "]");
				System.Environment.Exit(0);
			};
			res = res + Program.Current();
			Program.Step(1);
		};
		Program.Step(1);
		return res;
	}
    /// <summary>
    /// Reads a maximal run of digits; the text stays a string until ParseExpression converts it.
    /// </summary>
    private static string LexNumber(){
		string res = "";
		while(!Program.EOF() && Program.isDigit(Program.Current())){
			res = res + Program.Current();
			Program.Step(1);
		};
		return res;
	}
    /// <summary>
    /// Same shape as ParseParameters, but collects one expression per argument (type "e" each) for
    /// a call.
    /// </summary>
    private static Statement ParseArguments(){
		object[] args = new object[0];
		string types = "";
		while(true){
			Program.Skip();
			if(Program.Cur().Type == "EOF"){
				sys.sys.Print("[!] Unterminated Parenthesis!" + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Cur().Pos)) + "]");
				System.Environment.Exit(0);
			};
			if(Program.Cur().Type == "closeparenthesis"){
				break;
			};
			args = args.Push(Program.ParseExpression());
			types = types + "e";
			Program.Skip();
			if(Program.Cur().Type != "closeparenthesis"){
				Program.Consume("comma");
			};
		};
		return new Statement("args", args, types);
	}
    /// <summary>
    /// Prints the first argument; Bind has already required print to get exactly one string.
    /// </summary>
    private static object EvaluatePrint(object[] @params){
		sys.sys.Print(System.Convert.ToString(@params[0]));
		return null;
	}
    private static int GetLineNum(int pos){
		int line = 1;
		for(int a = 0; a < pos; a = a + 1){
			if(Program.Code.Substring(a, 1) == sys.sys.Char(10)){
				line = line + 1;
			};
		};
		return line;
	}
    /// <summary>
    /// Prints a parsed statement as an indented tree. stmt.Types has one letter per argument: 't'
    /// for a token, 'e' for an expression, 'n' for the null of a bare return, and anything else for
    /// a nested Statement printed recursively six spaces deeper.
    /// </summary>
    private static void PrintStatement(Statement stmt, string off){
		sys.sys.Write(off + "   └-> ");
		sys.sys.SetConsoleForeground(12);
		sys.sys.Print(stmt.Name);
		sys.sys.SetConsoleForeground(15);
		string noff = off + "      ";
		object[] args = stmt.Args;
		for(int a = 0; a < args.Length; a = a + 1){
			string @char = stmt.Types.Substring(a, 1);
			if(@char == "t"){
				Token tok = (Token)args[a];
				sys.sys.Write(noff + "   └-> ");
				sys.sys.SetConsoleForeground(10);
				sys.sys.Write(tok.Type);
				sys.sys.SetConsoleForeground(15);
				sys.sys.Write(": ");
				sys.sys.SetConsoleForeground(3);
				sys.sys.Print(tok.Value);
				sys.sys.SetConsoleForeground(15);
			} else {
				if(@char == "e"){
					Expression ex = (Expression)args[a];
					sys.sys.Write(noff + "   └-> ");
					sys.sys.SetConsoleForeground(14);
					sys.sys.Write(ex.Type);
					sys.sys.SetConsoleForeground(15);
					sys.sys.Write(": ");
					sys.sys.SetConsoleForeground(3);
					sys.sys.Print(System.Convert.ToString(ex.Value));
					sys.sys.SetConsoleForeground(15);
				} else {
					if(@char == "n"){
					    sys.sys.Write(noff + "   └-> ");                    
                        sys.sys.SetConsoleForeground(3);
                        sys.sys.Print("nil");
                        sys.sys.SetConsoleForeground(15);
					} else {
					    Statement stmt2 = (Statement)args[a];
					    Program.PrintStatement(stmt2, noff);
                    }
                };
			};
		};
	}
    /// <summary>
    /// Dispatches on the parsed statement's name to the matching Bind method, passing the enclosing
    /// function so variables and return types can be checked.
    /// </summary>
    private static BoundStatement BindStatement(Statement stmt, FunctionSymbol fn){
		if(stmt.Name == "call"){
			return Program.BindCallStatement(stmt, fn);
		};
		if(stmt.Name == "loop"){
			return Program.BindLoopStatement(stmt, fn);
		};
		if(stmt.Name == "block"){
			return Program.BindBlockStatement(stmt, fn);
		};
		if(stmt.Name == "return"){
			return Program.BindReturnStatement(stmt, fn);
		};
		sys.sys.Print("[!] Expecting Statement, got: " + stmt.Name);
		System.Environment.Exit(0);
		return new BoundStatement("", new object[0], "void");
	}
    /// <summary>
    /// True once Pointer reaches the end of Code; Lex and its helpers call this before reading a
    /// character.
    /// </summary>
    private static bool EOF(){
		return Program.Pointer >= Program.Code.Length;
	}
    /// <summary>
    /// Returns max - len + 1 spaces, e.g. len 3 and max 8 give 6, so each column ends one space
    /// past its widest entry; len greater than max gives an empty string.
    /// </summary>
    private static string GenWhitespace(int len, int max){
		string res = "";
		for(int a = len; a <= max; a = a + 1){
			res = res + " ";
		};
		return res;
	}
    /// <summary>
    /// Turns Code into Tokens one character class at a time: single-character symbols become one
    /// token each, while strings, words, numbers and comments record their start in lpos before
    /// their helper advances Pointer. An unrecognised character ends the run with its line number.
    /// </summary>
    private static void Lex(){
		while(!Program.EOF()){
			int lpos = Program.Pointer;
			if(Program.Current() == " "){
				Program.Tokens = Program.Tokens.Push(new Token("whitespace", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == sys.sys.Char(10)){
				Program.Tokens = Program.Tokens.Push(new Token("whitespace", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == sys.sys.Char(13)){
				Program.Tokens = Program.Tokens.Push(new Token("whitespace", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "+"){
				Program.Tokens = Program.Tokens.Push(new Token("plus", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "-"){
				Program.Tokens = Program.Tokens.Push(new Token("minus", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "/"){
				Program.Tokens = Program.Tokens.Push(new Token("divide", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "*"){
				Program.Tokens = Program.Tokens.Push(new Token("multiply", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == ":"){
				Program.Tokens = Program.Tokens.Push(new Token("colon", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == ";"){
				Program.Tokens = Program.Tokens.Push(new Token("semicolon", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == ","){
				Program.Tokens = Program.Tokens.Push(new Token("comma", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "("){
				Program.Tokens = Program.Tokens.Push(new Token("openparenthesis", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == ")"){
				Program.Tokens = Program.Tokens.Push(new Token("closeparenthesis", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "{"){
				Program.Tokens = Program.Tokens.Push(new Token("openbrace", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "}"){
				Program.Tokens = Program.Tokens.Push(new Token("closebrace", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "["){
				Program.Tokens = Program.Tokens.Push(new Token("openbracket", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == "]"){
				Program.Tokens = Program.Tokens.Push(new Token("closebracket", Program.Current(), Program.Pointer));
				Program.Step(1);
			} else if(Program.Current() == sys.sys.Char(34)){
				Program.Tokens = Program.Tokens.Push(new Token("string", Program.LexString(), lpos));
			} else if(Program.isLetter(Program.Current())){
				string kw = Program.LexKeyword();
				Program.Tokens = Program.Tokens.Push(new Token(Program.IdentifyKeyword(kw), kw, lpos));
			} else if(Program.isDigit(Program.Current())){
				Program.Tokens = Program.Tokens.Push(new Token("int", Program.LexNumber(), lpos));
			} else if(Program.Current() == "#"){
				Program.Tokens = Program.Tokens.Push(new Token("comment", Program.LexComment(), lpos));
				// Steps over the line feed LexComment stopped at; at end of input this only moves
				// Pointer past the end, which EOF still reports as finished.
				Program.Step(1);
			} else {
				sys.sys.Print("[!] Unkown Symbol! Got: " + Program.Current() + " [Line: " + System.Convert.ToString(Program.GetLineNum(Program.Pointer)) +
				          "]");
				System.Environment.Exit(0);
			}
		}
		// The EOF token is the terminator that Skip and the parser loops rely on.
		Program.Tokens = Program.Tokens.Push(new Token("EOF", "---", 0));
	}
    /// <summary>
    /// Initialises state, registers the built-in print(text: string): void and the reserved words,
    /// then runs Lex, Parse, Bind and Evaluate in that order and prints each stage's output in
    /// between. The keywords must be in place before Lex because IdentifyKeyword consults them.
    /// </summary>
    private static void Main(){
		Program.Pointer = 0;
		Program.Tokens = new Token[0];
		Program.Statements = new Statement[0];
		Program.FunctionSymbols = new FunctionSymbol[0];
		ParameterSymbol[] @params = new ParameterSymbol[0];
		@params = @params.Push(new ParameterSymbol("text", "string"));
		FunctionSymbol printfunc = new FunctionSymbol("print", @params, "void", false);
		Program.FunctionSymbols = Program.FunctionSymbols.Push(printfunc);
		Program.Keywords = new string[0];
		Program.Keywords = Program.Keywords.Push("func");
		Program.Keywords = Program.Keywords.Push("return");
	    Program.Keywords = Program.Keywords.Push("for");
	    Program.Keywords = Program.Keywords.Push("while");
	    Program.Keywords = Program.Keywords.Push("loop");
	    Program.Keywords = Program.Keywords.Push("true");
        Program.Keywords = Program.Keywords.Push("false");
		sys.sys.Print("ORKI3 Interpreter --  written in ReCT  [ (c)2021 Example Author | Example Team ]");
		// Source text comes from the fixed relative path ./Resources/grammer.ork.
		Program.Code = io.io.ReadFile("./Resources/grammer.ork");
		Program.Lex();
		sys.sys.Print(sys.sys.Char(10) + "Lexer Output:");
		// Column widths are taken over all tokens, whitespace included, even though whitespace
		// rows are not printed.
		int typelen = LongestInList(GetTypes(Program.Tokens));
		int valuelen = LongestInList(GetValues(Program.Tokens));
		for(int a = 0; a < Program.Tokens.Length; a = a + 1){
			if(Program.Tokens[a].Type == "whitespace"){
				continue;
			};
			sys.sys.Write("[ Token: ");
			sys.sys.SetConsoleForeground(10);
			sys.sys.Write(Program.Tokens[a].Type);
			sys.sys.SetConsoleForeground(15);
			sys.sys.Write(Program.GenWhitespace(Program.Tokens[a].Type.Length, typelen));
			sys.sys.Write(", Value: ");
			sys.sys.SetConsoleForeground(12);
			// Line feed and carriage return characters in a value are shown as \n and \r so each
			// token stays on one row.
			sys.sys.Write(Program.Tokens[a].Value.Replace(sys.sys.Char(10), "\\n").Replace(sys.sys.Char(13), "\\r"));
			sys.sys.SetConsoleForeground(15);
			sys.sys.Write(Program.GenWhitespace(Program.Tokens[a].Value.Length, valuelen));
			sys.sys.Print(" ]");
		};
		Program.Parse();
		sys.sys.Print(sys.sys.Char(10) + "Parser Output:");
		for(int b = 0; b < Program.Statements.Length; b = b + 1){
		    Program.PrintStatement(Program.Statements[b], "");
		};
		Program.Bind();
		sys.sys.Print(sys.sys.Char(10) + "Binder Output:");
		for(int c = 0; c < Program.FunctionSymbols.Length; c = c + 1){
			sys.sys.SetConsoleForeground(15);
			sys.sys.Write("|-> ");
			sys.sys.SetConsoleForeground(9);
			sys.sys.Write("function ");
			sys.sys.SetConsoleForeground(12);
			sys.sys.Write(Program.FunctionSymbols[c].Name);
			sys.sys.SetConsoleForeground(9);
			sys.sys.Write(" of type ");
			sys.sys.SetConsoleForeground(14);
			sys.sys.Print(Program.FunctionSymbols[c].Type);
			sys.sys.SetConsoleForeground(15);
			sys.sys.Write("|   └-> ");
			sys.sys.SetConsoleForeground(9);
			sys.sys.Write("params: ");
			sys.sys.SetConsoleForeground(10);
			// Parameters are listed by type only.
			for(int d = 0; d < Program.FunctionSymbols[c].GetParamAmount(); d = d + 1){
				sys.sys.Write(Program.FunctionSymbols[c].GetParam(d).Type + " ");
			};
			sys.sys.SetConsoleForeground(15);
			sys.sys.Print(sys.sys.Char(10) + "|");
		};
		sys.sys.Print("v");
		sys.sys.Print(sys.sys.Char(10) + "Binder Output:");
		Program.Evaluate();

	}
    /// <summary>
    /// Runs the main function with no arguments and discards its returned value.
    /// </summary>
    private static void Evaluate(){
		Program.EvaluateFunction(Program.MainFunction(), new object[0]);
	}
    /// <summary>
    /// Parses "name(args)" into [name token, args statement], types "ts". As a statement it
    /// requires a trailing semicolon; inside an expression, the surrounding construct consumes what
    /// follows.
    /// </summary>
    private static Statement ParseCall(bool isExpression){
		object[] args = new object[0];
		string types = "";
		args = args.Push(Program.Consume("identifier"));
		types = types + "t";
		Program.Consume("openparenthesis");
		args = args.Push(Program.ParseArguments());
		types = types + "s";
		Program.Consume("closeparenthesis");
		if(!isExpression){
			Program.Consume("semicolon");
		};
		return new Statement("call", args, types);
	}
    /// <summary>
    /// Builds a symbol from a parsed func statement: the name from argument 0, name and type pairs
    /// from the params statement in argument 1, and the return type from argument 2. A declared
    /// type of "main" marks the function as the entry point and changes its type to bool.
    /// </summary>
    private static FunctionSymbol CreateFunctionSymbol(object[] args){
		string name = ((Token)args[0]).Value;
		ParameterSymbol[] paramSymbols = new ParameterSymbol[0];
		string type = ((Token)args[2]).Value;
		bool main = false;
		if (type == "main")
		{
		    main = true;
		    type = "bool";
		};
		Statement pstmt = (Statement)args[1];
		object[] pparams = pstmt.Args;
		// Steps by 2 because ParseParameters stores name and type tokens alternately; e.g. tokens
		// [a, int, b, string] give parameters a:int and b:string.
		for(int a = 0; a < pparams.Length; a = a + 2){
			paramSymbols = paramSymbols.Push(new ParameterSymbol(((Token)pparams[a]).Value, ((Token)pparams[a + 1]).Value));
		};
		return new FunctionSymbol(name, paramSymbols, type, main);
	}
}
