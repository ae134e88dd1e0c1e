/*
 * Looks up Color resources using the Name member's text as the key. It logs and returns solid red
 * when a key is missing or holds something other than a Color. SideBarTheme uses it to build the
 * default side bar palette.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeColors
    {
        // values must match the dark theme keys
        // found in file: DarkColors.axaml
        public enum Name
        {
            IconPrimaryColor,
            InspectorColor,
            ModalBackgroundColor,
            ButtonControlColor,
            ControlActiveColor,
            HighlightActiveColor,
            TextColor,
            TextLabelColor,
            ControlBorderColor,
            ProgressNotificationColor,
            BrExChangesetDefaultColor,
            BrExBranchDefaultColor,
            BrExHomeGlyphBackgroundColor,
            BrExParentLinkColor,
            BrExLabelColor,
            BrExSingleSelectedObjectColor,
            BrExMultipleSelectedObjectsColor,
            BrExCurrentSearchResultColor,
            BrExSearchResultColor,
            BrExChangesetBaseContributorColor,
            BrExChangesetSrcContributorColor,
            BrExChangesetDstContributorColor
        }

        /// <summary>
        /// Only a Color value passes the type check, so a key that holds a SolidColorBrush also
        /// gives red.
        /// </summary>
        public static Color GetColor(ThemeColors.Name color)
        {
            string colorStr = color.ToString();
            Application.Current.TryFindResource(colorStr, out object objectColorBrush);

            if (objectColorBrush is Color)
                return (Color)objectColorBrush;

            mLog.ErrorFormat("Can't load color {0}", colorStr);
            return Colors.Red;
        }

        static ILog mLog = LogManager.GetLogger("ThemeColors");
    }
}
