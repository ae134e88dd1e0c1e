namespace Avalonia
{
    public static class StringExtensions
    {
        /// <summary>
        /// Each tab becomes four spaces, since a text block draws a tab as a single gap.
        /// </summary>
        public static string ReplaceTabsBySpaces(string text)
        {
            return text.Replace("\t", TAB_SPACES);
        }

        const string TAB_SPACES = "    ";
    }
}
