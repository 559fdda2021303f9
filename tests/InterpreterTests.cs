/*
 * Runs the interpreter as a separate process on a small source program and checks its printed
 * output section by section. Run writes the source to Resources/grammer.ork in a fresh temporary
 * directory, starts Program.dll there and returns standard output. Section then cuts out the text
 * between two headings. The heading "Binder Output:" is printed twice: the text between the two
 * copies is the symbol list, and whatever follows the second copy is output from running main or
 * an error line. Each test starts its own process, so tests share no state.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class InterpreterTests {
    /// <summary>
    /// Covers two parameter types, a void function, a counted loop, a call nested as an argument,
    /// and a main function declared with type main that returns true.
    /// </summary>
    private const string Sample = """
        # sample
        func twice(word: string, on: bool): string {
          return word;
        }
        func say(text: string, times: int): void {
          loop(times) {
            print(text);
          }
        }
        func main(): main {
          say(twice("hi", true), 2);
          print("end");
          return true;
        }
        """;

    private static string Run(string source) {
        // A new directory for every call keeps parallel tests from overwriting each other's source
        // file.
        string dir = Directory.CreateTempSubdirectory("orki3").FullName;
        Directory.CreateDirectory(Path.Combine(dir, "Resources"));
        File.WriteAllText(Path.Combine(dir, "Resources", "grammer.ork"), source);
        // Program.dll is taken from the test's own output directory, and the working directory is
        // the temporary folder holding Resources/grammer.ork.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Program.dll")) {
            WorkingDirectory = dir,
            RedirectStandardOutput = true
        };
        using Process process = Process.Start(start);
        // Standard output is read to the end before WaitForExit, so the child cannot block on a
        // full output pipe while the test waits for it to exit.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Line endings are normalised so the "\n"-based expectations also hold on Windows.
        return output.Replace("\r\n", "\n");
    }

    /// <summary>
    /// Returns the text after the first occurrence of from, up to the next to. For example,
    /// Section("A:\nx\n\nB:", "A:\n", "\n\nB:") gives "x".
    /// </summary>
    private static string Section(string output, string from, string to) {
        int begin = output.IndexOf(from) + from.Length;
        return output.Substring(begin, output.IndexOf(to, begin) - begin);
    }

    [Fact]
    public void LexerListsEachTokenButWhitespace() {
        string lexed = Section(Run(Sample), "Lexer Output:\n", "\n\nParser Output:");
        foreach (string token in new[] { "comment  *, Value:  *", "funckw  *, Value: func  *", "identifier  *, Value: twice  *",
                                         "string  *, Value: hi  *", "int  *, Value: 2  *", "semicolon  *, Value: ;  *",
                                         "openbrace  *, Value: \\{  *", "EOF  *, Value: ---  *" }) {
            // Token names and values are padded with spaces to a column width, so " *" accepts any
            // padding. The brace is escaped because the pattern is a regular expression.
            Assert.Matches("(?m)^\\[ Token: " + token + "\\]$", lexed);
        }
        // A fixed line count for the sample means that extra or missing tokens, such as
        // whitespace, make the test fail.
        Assert.Equal(74, lexed.Split('\n').Length);
        Assert.DoesNotContain("whitespace", lexed);
        // A file whose last character is a comment with no newline after it still lexes, and
        // running it prints nothing after the final heading.
        Assert.EndsWith("Binder Output:\n", Run("func main(): main {\n  return true;\n}\n#"));
    }

    [Fact]
    public void ParserPrintsTheTree() {
        Assert.Equal("""
               └-> func
                     └-> identifier: twice
                     └-> params
                           └-> identifier: word
                           └-> identifier: string
                           └-> identifier: on
                           └-> identifier: bool
                     └-> identifier: string
                     └-> block
                           └-> return
                                 └-> variable: word
               └-> func
                     └-> identifier: say
                     └-> params
                           └-> identifier: text
                           └-> identifier: string
                           └-> identifier: times
                           └-> identifier: int
                     └-> identifier: void
                     └-> block
                           └-> loop
                                 └-> variable: times
                                 └-> block
                                       └-> call
                                             └-> identifier: print
                                             └-> args
                                                   └-> variable: text
               └-> func
                     └-> identifier: main
                     └-> params
                     └-> identifier: main
                     └-> block
                           └-> call
                                 └-> identifier: say
                                 └-> args
                                       └-> call: Statement
                                       └-> int: 2
                           └-> call
                                 └-> identifier: print
                                 └-> args
                                       └-> string: end
                           └-> return
                                 └-> bool: True
            """, Section(Run(Sample), "Parser Output:\n", "\n\nBinder Output:"));
    }

    [Fact]
    public void BinderListsTheFunctionSymbols() {
        // print comes first, with one string parameter, ahead of the user functions in source
        // order. main, declared with type main, is listed as bool.
        Assert.Equal("""
            |-> function print of type void
            |   └-> params: string 
            |
            |-> function twice of type string
            |   └-> params: string bool 
            |
            |-> function say of type void
            |   └-> params: string int 
            |
            |-> function main of type bool
            |   └-> params: 
            |
            v
            """, Section(Run(Sample), "Binder Output:\n", "\n\nBinder Output:"));
    }

    [Fact]
    public void EvaluatorRunsMain() {
        string output = Run(Sample);
        // loop(2) prints the nested call's result twice, then "end" follows, after the second
        // heading.
        Assert.EndsWith("v\n\nBinder Output:\nhi\nhi\nend\n", output);
        Assert.DoesNotContain("[!]", output);
    }

    [Fact]
    public void ReturnInsideALoopEndsTheFunction() {
        // The return inside the loop ends the whole function, so "found" is printed once and
        // "none" never appears.
        Assert.EndsWith("Binder Output:\nfound\n", Run("""
            func first(word: string): string {
              loop(2) {
                return word;
              }
              return "none";
            }
            func main(): main {
              print(first("found"));
              return true;
            }
            """));
    }

    /// <summary>
    /// Each case pairs a faulty source with the exact error line the program must print last.
    /// </summary>
    [Theory]
    [InlineData("func main(): main {\n  print(\"a\") @\n}\n", "[!] Unkown Symbol! Got: @ [Line: 2]")]
    [InlineData("func main(): main {\n  print(\"a\")\n}\n", "[!] Exprected Token semicolon but got: closebrace [Line: 3]")]
    [InlineData("func main(): main {\n  print(\"a\", \"b\");\n}\n", "[!] Wrong Number of Arguments! Function print expected 1 Args but got 2!")]
    [InlineData("func main(): main {\n  print(1);\n}\n", "[!] Function print expects a string as Argument Nr 0. (Got: int)")]
    [InlineData("func main(): main {\n  nope();\n}\n", "[!] Could not find Function nope")]
    [InlineData("func main(): main {\n  print(x);\n}\n", "[!] Couldnt find Variable x!")]
    [InlineData("func main(): main {\n  return 1;\n}\n", "[!] Return type doesnt match type of Function!")]
    [InlineData("func f(): void {\n  return;\n}\n", "[!] File doesnt have Main Function!")]
    [InlineData("func main(): main {\n  print(\"open);\n}\n", "[!] Unterminated string literal! [Line: 4]")]
    [InlineData("func main(): main {\n  return", "[!] Exprected Token semicolon but got: EOF [Line: 1]")]
    public void MistakesAreReported(string source, string message) {
        // The leading "\n" makes sure the message is a whole line, not just the end of a longer
        // one.
        Assert.EndsWith("\n" + message + "\n", Run(source));
    }
}
