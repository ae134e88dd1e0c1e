/*
 * Recolors the side bar by writing new colors into the existing SolidColorBrush resources instead
 * of replacing them. SwitchSideBarTheme records the choice, then applies colors in one of two
 * ways. A named palette's colors are found by composed keys; for Default, colors are copied from
 * the main ThemeColors palette. In both cases LoadedImages is refreshed at the end.
 * AppTheme.SwitchTheme re-applies CurrentTheme, so the side bar follows a light/dark switch.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework.Theme
{
    public static class SideBarTheme
    {
        /// <summary>
        /// Holds Default, the first member, until SwitchSideBarTheme runs.
        /// </summary>
        internal static SideBarThemeName CurrentTheme { get { return mCurrentTheme; } }

        public enum SideBarThemeName
        {
            Default,
            Cobalt,
            Coral,
            Dracula,
            Wine,
            Noctis,
            Ocean,
            Pumpkin,
            Purple,
            Sweet,
            Snow,
            Terminal,
        }

        /// <summary>
        /// The choice is stored before any colors are applied, so AppTheme can read it back through
        /// CurrentTheme and re-apply it later.
        /// </summary>
        internal static void SwitchSideBarTheme(SideBarThemeName theme)
        {
            mCurrentTheme = theme;

            if (mCurrentTheme == SideBarThemeName.Default)
            {
                SetDefaultTheme();
            }
            else
                SetTheme(theme);
        }

        static void SetTheme(SideBarThemeName theme)
        {
            foreach (ColorName themeBrush in Enum.GetValues(typeof(ColorName)))
            {
                // For SideBarHover with Cobalt, the color key is "SideBarHoverColorCobalt" and the
                // brush key is "SideBarHoverBrush". A theme needs one color resource per ColorName
                // member to recolor every brush.
                string colorKey = themeBrush.ToString() + "Color" + theme.ToString();
                string brushKey = themeBrush.ToString() + "Brush";

                Application.Current.TryFindResource(brushKey, out object solidColorBrushObj);

                // If the brush or the color is missing, or is of another type, that entry is
                // skipped and the brush keeps its previous color.
                if (!(solidColorBrushObj is SolidColorBrush)) continue;

                Application.Current.TryFindResource(colorKey, out object colorObj);

                if (!(colorObj is Color)) continue;

                SolidColorBrush solidColorBrush = (SolidColorBrush)solidColorBrushObj;
                // The shared brush instance itself is changed, so every control that references
                // this brush object sees the new color.
                solidColorBrush.Color = (Color)colorObj;
            }

            LoadedImages.UpdateLoadedImages();
        }

        static void SetDefaultTheme()
        {
            foreach (ColorName themeBrush in Enum.GetValues(typeof(ColorName)))
            {
                string brushKey = themeBrush.ToString() + "Brush";

                Application.Current.TryFindResource(brushKey, out object solidColorBrushObj);

                if (!(solidColorBrushObj is SolidColorBrush)) continue;

                SolidColorBrush solidColorBrush = (SolidColorBrush)solidColorBrushObj;
                // Default maps the side bar onto the main palette, and SideBarAccent and
                // SideBarIcon both take HighlightActiveColor. A missing color comes back as red
                // from ThemeColors.GetColor.
                if (themeBrush == ColorName.SideBarBackground) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.ModalBackgroundColor);
                if (themeBrush == ColorName.SideBarHover) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.ButtonControlColor);
                if (themeBrush == ColorName.SideBarClicked) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.ControlActiveColor);
                if (themeBrush == ColorName.SideBarAccent) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.HighlightActiveColor);
                if (themeBrush == ColorName.SideBarIcon) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.HighlightActiveColor);
                if (themeBrush == ColorName.SideBarForeground) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.TextColor);
                if (themeBrush == ColorName.SideBarForegroundLight) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.TextLabelColor);
                if (themeBrush == ColorName.SideBarSeparator) solidColorBrush.Color = ThemeColors.GetColor(ThemeColors.Name.ControlBorderColor);
            }

            LoadedImages.UpdateLoadedImages();
        }

        /// <summary>
        /// Each member name plus "Brush" is a brush resource key. The member name plus "Color" and
        /// a theme name is a palette color key.
        /// </summary>
        enum ColorName
        {
            SideBarBackground,
            SideBarHover,
            SideBarClicked,
            SideBarAccent,
            SideBarForeground,
            SideBarForegroundLight,
            SideBarIcon,
            SideBarSeparator
        }

        static SideBarThemeName mCurrentTheme;
    }
}
