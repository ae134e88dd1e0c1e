/*
 * Resolves brush resources by key for code-behind, using each Name member's text as the key looked
 * up from Application.Current. A missing key is logged and replaced by solid red. GetBrushColor
 * reads the color of the result. GetAvatarBrush turns a user name into one of ten avatar brushes
 * by summing its character codes.
 */
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

using Codice.LogWrapper;

namespace AppUiFramework.Theme
{
    public static class ThemeBrushes
    {
        /// <summary>
        /// Member names must equal the brush keys in the theme resources. A member that does not
        /// match resolves to red.
        /// </summary>
        public enum Name
        {
            InspectorBrush,
            ModalBackgroundBrush,
            SeparatorBrush,
            TextLabelBrush,
            TextBrush,
            IconPrimaryBrush,
            ButtonControlBrush,
            ButtonControlHoverBrush,
            ButtonControlActiveBrush,
            ButtonCheckedControlBrush,
            TextSuccessBrush,
            TextErrorBrush,
            TextWarningBrush,
            ControlBrush,
            ControlLightBrush,
            ControlDarkBrush,
            TextAltBrush,
            TextHighlightAltBrush,
            InfoBackgroundBrush,
            InfoForegroundBrush,
            InfoBorderBrush,
            TextWhiteBrush,
            GreenBackgroundBrush,
            LightBlueBackgroundBrush,
            LightGreenBackgroundBrush,
            RedBackgroundBrush,
            LightRedBackgroundBrush,
            LightYellowBackgroundBrush,
            WelcomeBackgroundBrush,
            HighlightActiveBrush,
            SideBarBackgroundBrush,
            SideBarForegroundBrush,
            SideBarForegroundLightBrush,
            SideBarSeparatorBrush,
            SideBarIconBrush,
            SideBarClickedBrush,
            ControlBorderBrush,
            ControlBorderYellowBrush,
            ControlBorderBlueBrush,
            ControlBorderGreenBrush,
            ControlBorderRedBrush,
            ControlBorderHighlightBrush,
            ControlBackgroundBrush,
            HighlightBrush,
            HighlightDisabledBrush,
            CodeReviewSelectedBorderBrush,
            CodeReviewNewCommentBackgroundBrush,
            CodeReviewChangeBrush,
            CodeReviewQuestionBrush,
            CodeReviewCommentBrush,
            ControlHoverBrush,
            ControlActiveBrush,
            BrExColumnHeaderBackgroundBrush,
            BrExColumnBackgroundBrush,
            BrExHomeGlyphBackgroundBrush,
            BrExParentLinkBrush,
            BrExChangesetBaseContributorBrush,
            BrExChangesetSrcContributorBrush,
            BrExChangesetDstContributorBrush,
            BrExMergeLinkBrush,
            BrExMergeLinkSelectedBrush,
            BrExCherryPickLinkBrush,
            BrExCherryPickLinkSelectedBrush,
            BrExSubstractiveLinkBrush,
            BrExSubstractiveLinkSelectedBrush,
            BrExCaptionBackgroundBrush,
            TextDisabledBrush,
            BrExHomeGlyphBranchBorderBrush,
            ImageDiffTransparentImageBackgroundBrush,
            ImageDiffTransparentImageBackgroundSquareBrush,
            ImageDiffLeftImageBorderBrush,
            ImageDiffRightImageBorderBrush,
            OverlayProgressControlBackgroundBrush,
            StatusBarBackgroundBrush,
            TooltipBackgroundBrush,
            IconSuccessBrush,
            IconErrorBrush,
            IconInfoBrush,
            IconWarningBrush,
            SemiTransparentIconOpacityBrush,
            Avatar0Brush,
            Avatar1Brush,
            Avatar2Brush,
            Avatar3Brush,
            Avatar4Brush,
            Avatar5Brush,
            Avatar6Brush,
            Avatar7Brush,
            Avatar8Brush,
            Avatar9Brush,
            OrangeBackgroundBrush,
            TextDescriptorBrush,
            ListBoxItemControlBrush,
            BlueBackgroundBrush,
            YellowBackgroundBrush,
            NamespaceBrush,
            TypeBrush,
            SimpleDeclarationBrush,
            NamespaceInnerBrush,
            TypeInnerBrush,
            SelectedBorderBrush,
            ContainerForeBrush,
            ContainerBorderBrush,
            SimpleDeclarationForeBrush,
            UsingsBlockBrush,
            UsingsBlockInnerBrush,
            UnchangedBrush,
            UnchangedForeBrush,
            AdornerBorderBrush,
            HighlightedAdornerBorderBrush,
            AdornerAddBrush,
            AdornerDeleteBrush,
            AdornerChangeBrush,
            AdornerMoveBrush,
            AdornerMultiFileMoveBrush,
            AdornerRenameBrush,
            FileDeclarationBackgroundBrush,
            FileDeclarationInnerBrush,
            FileDeclarationForegroundBrush,
            NotificationBrush,
            TextEditorSearchResultBrush
        }

        /// <summary>
        /// Resolved at call time from the resources currently loaded. Red is returned on failure so
        /// that a missing key shows up both on screen and in the log.
        /// </summary>
        public static IBrush GetBrush(this Name brush)
        {
            string brushStr = brush.ToString();
            Application.Current.TryFindResource(brushStr, out object objectBrush);

            if (objectBrush is IBrush)
                return (IBrush)objectBrush;

            mLog.ErrorFormat("Can't load brush {0}", brushStr);
            return Brushes.Red;
        }

        /// <summary>
        /// The cast assumes a solid brush, so a gradient or other non-solid resource makes it throw
        /// InvalidCastException. The red fallback is solid, so a missing key yields the color of
        /// Brushes.Red.
        /// </summary>
        public static Color GetBrushColor(this Name brush)
        {
            return ((ISolidColorBrush)brush.GetBrush()).Color;
        }

        public static IBrush GetAvatarBrush(string userName)
        {
            // A null or empty name keeps index 0 and therefore gets Avatar0Brush.
            int index = 0;
            if (!string.IsNullOrEmpty(userName))
            {
                // The sum is over the UTF-16 char codes and is taken modulo 10, so the index is 0
                // to 9. For example, "ab" gives 97 + 98 = 195, and 195 % 10 = 5, which is
                // Avatar5Brush. Names that are anagrams of each other share a colour.
                int sum = userName.Select(x => (int)x).Sum();
                // Enumerable.Sum over ints is checked, so a name whose character codes total more
                // than int.MaxValue throws OverflowException. Otherwise the sum is never negative,
                // which keeps the remainder a valid index.
                index = sum % 10;
            }

            // The avatar brush is looked up like any other key, so a missing AvatarN resource also
            // yields red.
            return GetBrush(GetBrushNameFromIndex(index));
        }

        /// <summary>
        /// Maps 0 to 9 onto the ten avatar members; the final return covers any other index.
        /// </summary>
        static Name GetBrushNameFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return Name.Avatar0Brush;
                case 1:
                    return Name.Avatar1Brush;
                case 2:
                    return Name.Avatar2Brush;
                case 3:
                    return Name.Avatar3Brush;
                case 4:
                    return Name.Avatar4Brush;
                case 5:
                    return Name.Avatar5Brush;
                case 6:
                    return Name.Avatar6Brush;
                case 7:
                    return Name.Avatar7Brush;
                case 8:
                    return Name.Avatar8Brush;
                case 9:
                    return Name.Avatar9Brush;
            }
            return Name.Avatar0Brush;
        }

        static readonly ILog mLog = LogManager.GetLogger("ThemeBrushes");
    }
}
