// Stand-in for PlasticGui.Help.HelpData of the host program's GUI assembly: a help text without
// its markup, and where its links and formats are.
using System.Collections.Generic;

namespace PlasticGui.Help
{
    public class HelpData
    {
        public HelpData(string cleanText, List<HelpLink> links, List<HelpFormat> formattedBlocks)
        {
            CleanText = cleanText;
            Links = links;
            FormattedBlocks = formattedBlocks;
        }

        public string CleanText { get; }
        public List<HelpLink> Links { get; }
        public List<HelpFormat> FormattedBlocks { get; }
    }
}
