// Stand-in for ReCT's standard package sys: only the members that ORKI3 calls.
#pragma warning disable CS8981
namespace sys {
    public static class sys {
        public static void Print(string text) {
            System.Console.WriteLine(text);
        }

        public static void Write(string text) {
            System.Console.Write(text);
        }

        public static string Char(int code) {
            return ((char)code).ToString();
        }

        public static void SetConsoleForeground(int color) {
            System.Console.ForegroundColor = (System.ConsoleColor)color;
        }
    }
}
