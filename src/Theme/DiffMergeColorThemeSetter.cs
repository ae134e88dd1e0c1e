/*
 * Resets the shared diff and merge color configuration to the light or dark defaults whenever the
 * application theme is applied. AppTheme calls SetColorTheme from both Initialize and SwitchTheme.
 * The object from ColorConfiguration.Value is changed in place, so any values held in these
 * properties before the call are replaced.
 */
using Codice.CM.Client.Differences.Graphic;

namespace AppUiFramework.Theme
{
    internal static class DiffMergeColorThemeSetter
    {
        internal static void SetColorTheme(AppTheme.Name theme)
        {
            // Only Light selects the light defaults. Any other value, which with this enum means
            // Dark, takes the dark set.
            bool isLightTheme = theme == AppTheme.Name.Light;
            SetDiffMergeColors(
                ColorConfiguration.Value,
                isLightTheme);
        }

        static void SetDiffMergeColors(
            ColorConfiguration configuration,
            bool isLightTheme)
        {
            // The chained assignments set both the default and the current base, source and
            // destination colors to the same constant, so each theme change also resets the
            // current values.
            configuration.DefaultBaseColor = configuration.BaseColor = isLightTheme ?
                DiffMergeDefaultColors.DEFAULT_BASE_COLOR : DiffMergeDefaultColors.DEFAULT_BASE_COLOR_DARK;
            configuration.DefaultSourceColor = configuration.SourceColor = isLightTheme ?
                DiffMergeDefaultColors.DEFAULT_SOURCE_COLOR : DiffMergeDefaultColors.DEFAULT_SOURCE_COLOR_DARK;
            configuration.DefatultDestinationColor = configuration.DestinationColor = isLightTheme ?
                DiffMergeDefaultColors.DEFAULT_DESTINATION_COLOR : DiffMergeDefaultColors.DEFAULT_DESTINATION_COLOR_DARK;
            // These colors have only a current value, with no separate default property.
            configuration.CurrentConflictBorderColor = isLightTheme ?
                DiffMergeDefaultColors.CURRENT_CONFLICT_BORDER_COLOR : DiffMergeDefaultColors.CURRENT_CONFLICT_BORDER_COLOR_DARK;
            configuration.DiffLinesColor = isLightTheme ?
                DiffMergeDefaultColors.DIFFLINES_COLOR : DiffMergeDefaultColors.DIFFLINES_COLOR_DARK;
            configuration.CollapsedDiffColor = isLightTheme ?
                DiffMergeDefaultColors.COLLAPSED_DIFF_COLOR : DiffMergeDefaultColors.COLLAPSED_DIFF_COLOR_DARK;
            configuration.MergeManualSolvedConflictColor = isLightTheme ?
                DiffMergeDefaultColors.MERGE_MANUAL_SOLVED_CONFLICT_COLOR : DiffMergeDefaultColors.MERGE_MANUAL_SOLVED_CONFLICT_COLOR_DARK;

            // Transparency levels are chosen the same way, each with its own light and dark
            // constant.
            configuration.CombinedDiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.COMBINED_DIFF_ALPHA : DiffMergeDefaultColors.COMBINED_DIFF_ALPHA_DARK;
            configuration.DiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.DIFF_ALPHA : DiffMergeDefaultColors.DIFF_ALPHA_DARK;
            configuration.InsideDiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.INSIDE_DIFF_ALPHA : DiffMergeDefaultColors.INSIDE_DIFF_ALPHA_DARK;
            configuration.DeletedDiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.DELETED_DIFF_ALPHA : DiffMergeDefaultColors.DELETED_DIFF_ALPHA_DARK;
            configuration.MovedDiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.MOVED_DIFF_ALPHA : DiffMergeDefaultColors.MOVED_DIFF_ALPHA_DARK;
            configuration.UnselectedDiffAlpha = isLightTheme ?
                DiffMergeDefaultColors.UNSELECTED_DIFF_ALPHA : DiffMergeDefaultColors.UNSELECTED_DIFF_ALPHA_DARK;
        }
    }
}
