// Stand-in for Codice.CM.Client.Differences.Graphic.DiffMergeDefaultColors of the host program's
// diff/merge assembly: the light and dark defaults for ColorConfiguration.
namespace Codice.CM.Client.Differences.Graphic
{
    public static class DiffMergeDefaultColors
    {
        public const string DEFAULT_BASE_COLOR = "#FF4A90D9";
        public const string DEFAULT_BASE_COLOR_DARK = "#FF5DA2E8";
        public const string DEFAULT_SOURCE_COLOR = "#FF3FA34D";
        public const string DEFAULT_SOURCE_COLOR_DARK = "#FF56C265";
        public const string DEFAULT_DESTINATION_COLOR = "#FFD9822B";
        public const string DEFAULT_DESTINATION_COLOR_DARK = "#FFE8994A";
        public const string CURRENT_CONFLICT_BORDER_COLOR = "#FFD0021B";
        public const string CURRENT_CONFLICT_BORDER_COLOR_DARK = "#FFFF5A6E";
        public const string DIFFLINES_COLOR = "#FF9B9B9B";
        public const string DIFFLINES_COLOR_DARK = "#FF6B6B6B";
        public const string COLLAPSED_DIFF_COLOR = "#FFE6E6E6";
        public const string COLLAPSED_DIFF_COLOR_DARK = "#FF3C3C3C";
        public const string MERGE_MANUAL_SOLVED_CONFLICT_COLOR = "#FF8E44AD";
        public const string MERGE_MANUAL_SOLVED_CONFLICT_COLOR_DARK = "#FFB07CC6";

        public const int COMBINED_DIFF_ALPHA = 60;
        public const int COMBINED_DIFF_ALPHA_DARK = 90;
        public const int DIFF_ALPHA = 50;
        public const int DIFF_ALPHA_DARK = 80;
        public const int INSIDE_DIFF_ALPHA = 110;
        public const int INSIDE_DIFF_ALPHA_DARK = 140;
        public const int DELETED_DIFF_ALPHA = 40;
        public const int DELETED_DIFF_ALPHA_DARK = 70;
        public const int MOVED_DIFF_ALPHA = 50;
        public const int MOVED_DIFF_ALPHA_DARK = 80;
        public const int UNSELECTED_DIFF_ALPHA = 25;
        public const int UNSELECTED_DIFF_ALPHA_DARK = 45;
    }
}
