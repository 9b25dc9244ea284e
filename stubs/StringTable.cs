// Stand-in for the program's hidden string table: only the entries that the code under src/
// calls, and every entry reads as empty.
namespace Strings
{
    internal static class StringTable
    {
        public static string GetString0() { return string.Empty; }
        public static string GetString49() { return string.Empty; }
        public static string GetString82() { return string.Empty; }
        public static string GetString83() { return string.Empty; }
        public static string GetString84() { return string.Empty; }
        public static string GetString85() { return string.Empty; }
        public static string GetString86() { return string.Empty; }
        public static string GetString87() { return string.Empty; }
    }
}
