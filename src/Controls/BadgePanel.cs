/*
 * Shows a small rounded badge made of an optional 16-pixel icon followed by semibold text. The
 * setters are write-only: Text also controls the badge's visibility, Icon shows or hides the
 * image, and Color recolors the whole badge. The constructor builds the child controls once into
 * readonly fields that the setters then update.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

namespace AppUiFramework.Controls
{
    public class BadgePanel : Border
    {
        public string Text
        {
            set
            {
                mTextBlock.Text = value;
                // The badge is visible only while it has text; setting an icon alone does not show
                // it.
                IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public IImage Icon
        {
            set
            {
                mIcon.Source = value;
                mIcon.IsVisible = value != null;
            }
        }

        public Color Color
        {
            set
            {
                // The color is stored so RefreshColors can derive all three brushes from one
                // value.
                mBadgeColor = value;
                RefreshColors();
            }
        }

        public BadgePanel()
        {
            BuildComponents(out mIcon, out mTextBlock);
        }

        void RefreshColors()
        {
            // Same RGB at different alphas: a faint fill at 25 of 255, a border at 128 of 255, and
            // the text fully opaque.
            Background = new SolidColorBrush(
                Color.FromArgb(TRANSLUCENT_BACKGROUND_ALPHA, mBadgeColor.R, mBadgeColor.G, mBadgeColor.B));
            BorderBrush = new SolidColorBrush(
                Color.FromArgb(TRANSLUCENT_BORDER_ALPHA, mBadgeColor.R, mBadgeColor.G, mBadgeColor.B));

            mTextBlock.Foreground = new SolidColorBrush(mBadgeColor);
        }

        /// <summary>
        /// Takes the readonly fields as out arguments, because a readonly field can be assigned
        /// only from the constructor.
        /// </summary>
        void BuildComponents(out Image icon, out TextBlock textBlock)
        {
            BorderThickness = new Avalonia.Thickness(1);
            VerticalAlignment = VerticalAlignment.Center;
            Padding = new Avalonia.Thickness(6, 0);
            // Starts hidden until the Text setter is given non-empty text.
            IsVisible = false;
            CornerRadius = new CornerRadius(4);
            Height = 24;

            StackPanel panel = new StackPanel();
            panel.Orientation = Avalonia.Layout.Orientation.Horizontal;
            icon = ControlBuilder.Images.CreateImage(null);
            icon.VerticalAlignment = VerticalAlignment.Center;
            icon.IsVisible = false;
            // Because mIcon was passed as the out argument, icon and mIcon are the same storage
            // here, so this makes the icon 16 by 16.
            icon.Width = mIcon.Height = 16;
            icon.Margin = new Avalonia.Thickness(0, 0, 3, 0);

            textBlock = ControlBuilder.TextBlocks.CreateTextBlock();
            textBlock.VerticalAlignment = VerticalAlignment.Center;

            textBlock.FontSize = AppUiFramework.Theme.ThemeFontSizes.GetFontSize(AppUiFramework.Theme.ThemeFontSizes.Name.BodyFontSize);
            textBlock.FontWeight = FontWeight.SemiBold;

            panel.Children.Add(icon);
            panel.Children.Add(textBlock);
            Child = panel;
        }

        Color mBadgeColor;

        const int TRANSLUCENT_BACKGROUND_ALPHA = 25;
        const int TRANSLUCENT_BORDER_ALPHA = 128;

        readonly Image mIcon;
        readonly TextBlock mTextBlock;
    }
}
