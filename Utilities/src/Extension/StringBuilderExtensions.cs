/*
 * Adds suffix checks, prepending, right-trimming and conditional appending to StringBuilder.
 */
using System.Text;

namespace Utilities.Extension
{
    public static class StringBuilderExtensions
    {
        public static bool EndsWith(this StringBuilder sb, string value)
        {
            if (sb.Length < value.Length)
                return false;
            int sbLength = sb.Length - 1;
            int valueLength = value.Length - 1;
            // Compares from the last character backward: for "hello" and "lo" it checks sb[4]
            // against value[1], then sb[3] against value[0]. An empty value returns true.
            return !value.Where((_, i) => sb[sbLength - i] != value[valueLength - i]).Any();
        }

        public static void Prepend(this StringBuilder sb, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            sb.Insert(0, value);
        }

        public static void CutRight(this StringBuilder sb, int length)
        {
            // Removes the last length characters; a length above sb.Length throws.
            sb.Remove(sb.Length - length, length);
        }

        public static void Append(this StringBuilder sb, string s, bool condition)
        {
            if (condition)
                sb.Append(s);
        }
    }
}
