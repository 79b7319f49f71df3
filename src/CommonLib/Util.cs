using System.Text.RegularExpressions;

namespace Obremex.CommonLib.Util
{
    public static class RegexHelper
    {
        /// <summary>
        /// The text of the first match, with . matching newlines; empty when none.
        /// </summary>
        public static string MatchOnceSingleLine(string input, string pattern)
        {
            return Regex.Match(input, pattern, RegexOptions.Singleline).Value;
        }
    }
}
