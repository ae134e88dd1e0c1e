// Stand-in for PlasticGui.Help.HelpMarkupParser of the host program's GUI assembly. The markup:
// [title], [subtitle], [em], [code] and [note] spans, [link=target] spans, and [windows],
// [linux] and [mac] blocks that only their platform keeps.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace PlasticGui.Help
{
    public static class HelpMarkupParser
    {
        public enum Platform
        {
            Windows,
            Linux,
            Mac
        }

        public static Platform CurrentPlatform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                    return Platform.Windows;

                return OperatingSystem.IsMacOS() ? Platform.Mac : Platform.Linux;
            }
        }

        public static HelpData Parse(string markup, Platform platform)
        {
            markup = mPlatformBlock.Replace(markup, match =>
                match.Groups[1].Value == mPlatformTags[platform] ? match.Groups[2].Value : string.Empty);

            StringBuilder cleanText = new StringBuilder();
            List<HelpLink> links = new List<HelpLink>();
            List<HelpFormat> formats = new List<HelpFormat>();
            int lastEnd = 0;

            foreach (Match match in mSpan.Matches(markup))
            {
                cleanText.Append(markup, lastEnd, match.Index - lastEnd);
                string text = match.Groups[3].Value;

                if (match.Groups[2].Success)
                    links.Add(new HelpLink(cleanText.Length, text.Length, match.Groups[2].Value));
                else
                    formats.Add(new HelpFormat(cleanText.Length, text.Length, mFormatTags[match.Groups[1].Value]));

                cleanText.Append(text);
                lastEnd = match.Index + match.Length;
            }

            cleanText.Append(markup, lastEnd, markup.Length - lastEnd);

            return new HelpData(cleanText.ToString(), links, formats);
        }

        static readonly Regex mPlatformBlock = new Regex(
            @"\[(windows|linux|mac)\](.*?)\[/\1\]", RegexOptions.Singleline);

        static readonly Regex mSpan = new Regex(
            @"\[(?:(title|subtitle|em|code|note)|link=([^\]]+))\](.*?)\[/(?:\1|link)\]", RegexOptions.Singleline);

        static readonly Dictionary<Platform, string> mPlatformTags = new Dictionary<Platform, string>
        {
            { Platform.Windows, "windows" },
            { Platform.Linux, "linux" },
            { Platform.Mac, "mac" }
        };

        static readonly Dictionary<string, HelpFormat.FormatType> mFormatTags = new Dictionary<string, HelpFormat.FormatType>
        {
            { "title", HelpFormat.FormatType.Title },
            { "subtitle", HelpFormat.FormatType.Subtitle },
            { "em", HelpFormat.FormatType.Emphasize },
            { "code", HelpFormat.FormatType.Code },
            { "note", HelpFormat.FormatType.Note }
        };
    }
}
