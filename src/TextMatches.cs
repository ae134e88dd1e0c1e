/*
 * Splits a string into consecutive pieces, each flagged as matching or not matching a search text.
 * For a non-empty target, joining the pieces' Text gives back the target unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace AppUiFramework
{
    public static class TextMatches
    {
        /// <summary>
        /// One piece of the target and whether it was a hit.
        /// </summary>
        public struct TextMatch
        {
            public TextMatch(string text, bool matches)
            {
                Text = text;
                Matches = matches;
            }

            public string Text { get; }
            public bool Matches { get; }
        }

        public static IEnumerable<TextMatch> Get(string target, string textToMatch)
        {
            List<TextMatch> textMatches = new List<TextMatch>();

            // A null or empty target or search text gives a single non-matching piece that holds
            // the target as passed, even if it is null.
            if (string.IsNullOrEmpty(target) || string.IsNullOrEmpty(textToMatch)) {
                textMatches.Add(new TextMatch(target, false));
                return textMatches;
            }

            string rest = target;

            // Each round removes at most one leading non-match and one match. So rest shrinks by a
            // positive matchLength each time and the loop ends.
            while (rest.Length > 0) {
                // Case-insensitive under the current culture. The matched span may differ in
                // length from textToMatch; an empty one, from ignorable characters, is no match.
                int findIndex = CultureInfo.CurrentCulture.CompareInfo.IndexOf(
                    rest, textToMatch, CompareOptions.IgnoreCase, out int matchLength);

                if (findIndex < 0 || matchLength == 0) {
                    if (rest.Length > 0)
                        textMatches.Add(new TextMatch(rest, false));
                    break;
                }

                if (findIndex > 0) {
                    string firstText = rest.Substring(0, findIndex);
                    textMatches.Add(new TextMatch(firstText, false));
                }

                // Takes the matched span; e.g. target "abcab" and "ab" give "ab"(match), "c",
                // "ab"(match).
                string matchesText = rest.Substring(findIndex, matchLength);
                textMatches.Add(new TextMatch(matchesText, true));

                // Scanning continues after the match, so hits never overlap; e.g. "aaa" searched
                // for "aa" gives "aa"(match), then "a".
                int idx = findIndex + matchLength;
                rest = rest.Substring(idx, rest.Length - idx);
            }

            return textMatches;
        }
    }
}
