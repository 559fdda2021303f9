// Stand-in for ReCT's standard package io: only the member that ORKI3 calls.
#pragma warning disable CS8981
namespace io {
    public static class io {
        public static string ReadFile(string path) {
            return System.IO.File.ReadAllText(path);
        }
    }
}
