// Stand-in for PlasticGui.Help.HelpLink of the host program's GUI assembly: a link of a help
// text, at a position of its clean text.
namespace PlasticGui.Help
{
    public class HelpLink
    {
        public int Position { get; init; }
        public int Length { get; init; }
        public string Link { get; init; }
    }
}
