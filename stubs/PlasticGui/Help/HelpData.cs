// Stand-in for PlasticGui.Help.HelpData of the host program's GUI assembly: a help text without
// its markup, and where its links and formats are.
using System.Collections.Generic;

namespace PlasticGui.Help
{
    public class HelpData
    {
        public string CleanText { get; init; }
        public List<HelpLink> Links { get; init; }
        public List<HelpFormat> FormattedBlocks { get; init; }
    }
}
