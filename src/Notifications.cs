/*
 * Builds notification rows: a horizontal panel holding a severity icon and a medium-weight H5
 * text, 10 pixels apart and centered vertically. The severity value picks an image name and a
 * brush name through two switches, and PlasticImages.GetImage combines them into the icon source.
 * Link text blocks and link-label buttons use the same H5 size and vertical centering as the
 * notification text.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using AppUiFramework.Theme;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Notifications
        {
            public enum IconType
            {
                Information,
                Success,
                Warning,
                Error
            }

            /// <summary>
            /// Returned as Panel so callers can add further children after those that Create puts
            /// in.
            /// </summary>
            public static Panel CreateContainerPanel()
            {
                StackPanel result = new StackPanel();
                result.Orientation = Avalonia.Layout.Orientation.Horizontal;
                result.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
                result.Spacing = 10;
                return result;
            }

            /// <summary>
            /// The icon is added first and the text second, so the icon sits at the left of the
            /// horizontal panel.
            /// </summary>
            public static Panel Create(string text, IconType severity)
            {
                Panel result = CreateContainerPanel();
                result.Children.Add(CreateIcon(severity));
                result.Children.Add(CreateTextBlock(text));
                return result;
            }

            /// <summary>
            /// The opacity mask uses the control background brush, so the image's visible alpha
            /// follows that brush.
            /// </summary>
            public static Image CreateImage()
            {
                Image result = new Image();

                result.OpacityMask = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBackgroundBrush);
                return result;
            }

            /// <summary>
            /// Only the width is fixed, at 16; with the Image's default uniform stretch the height
            /// follows the source's aspect ratio, so a square source comes out 16 by 16.
            /// </summary>
            public static Control CreateIcon(IconType severity)
            {
                Image result = CreateImage();
                result.Source = PlasticImages.GetImage(GetImage(severity), GetColor(severity));
                result.Width = 16;
                return result;
            }

            /// <summary>
            /// Starts from the plain TextBlocks factory and sets weight, size and centering as
            /// local values, not through style classes.
            /// </summary>
            public static TextBlock CreateTextBlock()
            {
                TextBlock result = ControlBuilder.TextBlocks.CreateTextBlock();
                result.FontWeight = FontWeight.Medium;
                result.FontSize = ThemeFontSizes.GetFontSize(ThemeFontSizes.Name.H5FontSize);
                result.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
                return result;
            }

            public static TextBlock CreateTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Text = text;
                return result;
            }

            /// <summary>
            /// Underlined and semibold, one weight step above the medium notification text. It is a
            /// TextBlock, so it has no click behavior of its own.
            /// </summary>
            public static TextBlock CreateLinkTextBlock(string text)
            {
                TextBlock result = ControlBuilder.TextBlocks.CreateTextBlock(text);
                result.TextDecorations = TextDecorations.Underline;
                result.FontWeight = FontWeight.SemiBold;
                result.FontSize = ThemeFontSizes.GetFontSize(ThemeFontSizes.Name.H5FontSize);
                result.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
                return result;
            }

            /// <summary>
            /// A link-label Button from Buttons.CreateLinkLabel, given the notification font and 4
            /// pixels of margin on each side.
            /// </summary>
            public static Button CreateLinkLabel(string text)
            {
                Button result = ControlBuilder.Buttons.CreateLinkLabel(text);
                result.FontWeight = FontWeight.Medium;
                result.FontSize = ThemeFontSizes.GetFontSize(ThemeFontSizes.Name.H5FontSize);
                result.VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center;
                result.Margin = new Thickness(4, 0, 4, 0);
                return result;
            }

            /// <summary>
            /// Maps each severity to its status-bar image; a value outside the enum, such as
            /// (IconType)7, falls through to the error image.
            /// </summary>
            static PlasticImages.Name GetImage(IconType severity)
            {
                switch (severity)
                {
                    case IconType.Information:
                        return PlasticImages.Name.IconStatusBarInfo;
                    case IconType.Success:
                        return PlasticImages.Name.IconStatusBarSuccess;
                    case IconType.Warning:
                        return PlasticImages.Name.IconStatusBarWarning;
                    case IconType.Error:
                        return PlasticImages.Name.IconStatusBarError;
                    default:
                        return PlasticImages.Name.IconStatusBarError;
                }
            }

            /// <summary>
            /// Maps each severity to its icon brush; an out-of-range value falls through to the
            /// info brush, so such a value pairs the error image with the info brush.
            /// </summary>
            static ThemeBrushes.Name GetColor(IconType severity)
            {
                switch (severity)
                {
                    case IconType.Information:
                        return ThemeBrushes.Name.IconInfoBrush;
                    case IconType.Success:
                        return ThemeBrushes.Name.IconSuccessBrush;
                    case IconType.Warning:
                        return ThemeBrushes.Name.IconWarningBrush;
                    case IconType.Error:
                        return ThemeBrushes.Name.IconErrorBrush;
                    default:
                        return ThemeBrushes.Name.IconInfoBrush;
                }
            }
        }
    }
}
