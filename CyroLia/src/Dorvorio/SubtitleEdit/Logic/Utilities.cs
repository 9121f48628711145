using System.Text.RegularExpressions;

namespace Dorvorio.SubtitleEdit.Logic
{
    public static class Utilities
    {
        // An opening or closing tag that starts with a letter, e.g. <i>, </b>, <font color="red">;
        // a lone "<" or "a < b > c" is left alone.
        private static readonly Regex htmlTag = new Regex(@"</?[a-zA-Z][^<>]*>");

        public static string RemoveHtmlTags(string s)
        {
            return htmlTag.Replace(s, string.Empty);
        }
    }
}
