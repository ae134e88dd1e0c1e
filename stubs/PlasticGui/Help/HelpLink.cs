// Stand-in for PlasticGui.Help.HelpLink of the host program's GUI assembly: a link of a help
// text, at a position of its clean text.
namespace PlasticGui.Help
{
    public class HelpLink
    {
        public HelpLink(int position, int length, string link)
        {
            Position = position;
            Length = length;
            Link = link;
        }

        public int Position { get; }
        public int Length { get; }
        public string Link { get; }
    }
}
