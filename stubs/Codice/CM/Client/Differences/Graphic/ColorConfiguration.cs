// Stand-in for Codice.CM.Client.Differences.Graphic.ColorConfiguration of the host program's
// diff/merge assembly: the shared colours (ARGB text) and alphas that diff/merge views read.
namespace Codice.CM.Client.Differences.Graphic
{
    public class ColorConfiguration
    {
        public static ColorConfiguration Value { get; } = new ColorConfiguration();

        public string DefaultBaseColor { get; set; }
        public string BaseColor { get; set; }
        public string DefaultSourceColor { get; set; }
        public string SourceColor { get; set; }
        public string DefatultDestinationColor { get; set; }
        public string DestinationColor { get; set; }
        public string CurrentConflictBorderColor { get; set; }
        public string DiffLinesColor { get; set; }
        public string CollapsedDiffColor { get; set; }
        public string MergeManualSolvedConflictColor { get; set; }

        public int CombinedDiffAlpha { get; set; }
        public int DiffAlpha { get; set; }
        public int InsideDiffAlpha { get; set; }
        public int DeletedDiffAlpha { get; set; }
        public int MovedDiffAlpha { get; set; }
        public int UnselectedDiffAlpha { get; set; }
    }
}
