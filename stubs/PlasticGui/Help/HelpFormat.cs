// Stand-in for PlasticGui.Help.HelpFormat of the host program's GUI assembly: a formatted span of
// a help text, at a position of its clean text.
namespace PlasticGui.Help
{
    public class HelpFormat
    {
        public enum FormatType
        {
            Title,
            Subtitle,
            Emphasize,
            Code,
            Note
        }

        public HelpFormat(int position, int length, FormatType type)
        {
            Position = position;
            Length = length;
            Type = type;
        }

        public int Position { get; }
        public int Length { get; }
        public FormatType Type { get; }
    }
}
