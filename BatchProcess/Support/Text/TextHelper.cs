using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BatchProcess.Support.Text
{
    /// <summary>
    /// String helpers
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// The text repeated count times (empty for 0 or less)
        /// </summary>
        public static string Repeat(string text, int count)
        {
            return string.Concat(Enumerable.Repeat(text, Math.Max(0, count)));
        }

        /// <summary>
        /// Whether value occurs in source, ignoring case
        /// </summary>
        public static bool ContainsCaseInsensitive(string source, string value)
        {
            return source.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// A name begins with a letter, holds only letters, numbers, - and white space, and does not end with white space
        /// </summary>
        public static bool ValidName(string name)
        {
            return Regex.IsMatch(name, @"^\p{L}[\p{L}\p{N}\s-]*$") && !char.IsWhiteSpace(name[name.Length - 1]);
        }

        /// <summary>
        /// A page range is empty or numbers and number-number spans separated by commas, e.g. "1-2, 4"
        /// </summary>
        public static bool ValidateRange(string range)
        {
            return Regex.IsMatch(range, @"^\s*(\d+\s*(-\s*\d+\s*)?(,\s*\d+\s*(-\s*\d+\s*)?)*)?$");
        }
    }
}
