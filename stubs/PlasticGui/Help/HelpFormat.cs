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

        public int Position { get; init; }
        public int Length { get; init; }
        public FormatType Type { get; init; }
    }
}
