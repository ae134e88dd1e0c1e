/*
 * Measures how wide a text-bearing control needs to be by laying out its text with Avalonia's
 * TextLayout and reading the resulting width, and can add horizontal padding read from application
 * resources. ForControl chooses where the text and font come from by control type. A TextBlock or
 * TextBox uses its own text and font, a SplitButton casts its Content to string, and a Button uses
 * either its string content or a TextBlock found in its content. Anything else falls back to the
 * control's Width. Every measurement except ForTextWithDefaultFont goes through the private
 * ForText. Each padding getter returns 0 when its resource key is not found.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Media.TextFormatting;
using Avalonia.VisualTree;

namespace AppUiFramework.Controls
{
    public static class CalculateControlWidth
    {
        /// <summary>
        /// Adds the left and right sides of the "ButtonPadding" resource to the measured text
        /// width; for text 60 wide and padding 8 on each side the result is 76.
        /// </summary>
        public static double ForButtonWithPadding(Button button)
        {
            return ForControl(button) + GetButtonHorizontalPadding();
        }

        public static double ForControl(Control control)
        {
            if (control is TextBlock textBlock)
            {
                return ForText(
                    textBlock.Text,
                    textBlock.FontFamily,
                    textBlock.FontStyle,
                    textBlock.FontWeight,
                    textBlock.FontSize,
                    textBlock.TextAlignment);
            }

            if (control is TextBox textBox)
            {
                return ForText(
                    textBox.Text,
                    textBox.FontFamily,
                    textBox.FontStyle,
                    textBox.FontWeight,
                    textBox.FontSize,
                    textBox.TextAlignment);
            }

            if (control is SplitButton splitButton)
            {
                // The cast requires Content to be a string or null; any other content type throws
                // InvalidCastException here.
                return ForText(
                    (string)splitButton.Content,
                    splitButton.FontFamily,
                    splitButton.FontStyle,
                    splitButton.FontWeight,
                    splitButton.FontSize,
                    TextAlignment.Center);
            }

            if (control is Button button)
            {
                // Plain string content is measured with the button's own font and centered
                // alignment, and no TextBlock is searched for.
                if (button.Content is string buttonText)
                    return ForButtonText(button, buttonText);

                // Note that the button contents should have a TextBlock if:
                // - Defined in XAML with a StackPanel containing an Image and a TextBlock
                // - Defined in XAML with a TextBlock
                // - Created in C# with ImageWithText2.BuildButton

                TextBlock textBlockToCalculateWidth = button.Content as TextBlock;

                // When Content is not itself a TextBlock, Control content is searched through the
                // visual tree for its first TextBlock descendant, so for a panel holding an image
                // and a text block only the text block's width is returned; non-Control content
                // leaves the result null.
                if (textBlockToCalculateWidth == null)
                    textBlockToCalculateWidth = button.Content is Control containerControl ?
                        containerControl as TextBlock ?? containerControl.FindDescendantOfType<TextBlock>() :
                        null;

                if (textBlockToCalculateWidth != null)
                {
                    return ForText(
                        textBlockToCalculateWidth.Text,
                        textBlockToCalculateWidth.FontFamily,
                        textBlockToCalculateWidth.FontStyle,
                        textBlockToCalculateWidth.FontWeight,
                        textBlockToCalculateWidth.FontSize,
                        textBlockToCalculateWidth.TextAlignment);
                }
            }

            // Reached by unsupported controls and by buttons whose content yields no TextBlock;
            // Avalonia's Width is NaN unless it was set explicitly.
            return control.Width;
        }

        public static double ForButtonText(Button button, string text)
        {
            return ForText(
                text,
                button.FontFamily,
                button.FontStyle,
                button.FontWeight,
                button.FontSize,
                TextAlignment.Center);
        }

        public static double ForTextWithDefaultFont(string text)
        {
            // Ignores any theme or control font and uses the platform default family with normal
            // style and weight at DEFAULT_FONT_SIZE.
            var defaultTypeface = new Typeface(FontFamily.Default, FontStyle.Normal, FontWeight.Normal);

            TextLayout textLayout = new TextLayout(
                text,
                defaultTypeface,
                DEFAULT_FONT_SIZE,
                null,
                TextAlignment.Start);

            return textLayout.Width;
        }

        static double ForText(
            string text,
            FontFamily fontFamily,
            FontStyle fontStyle,
            FontWeight fontWeight,
            double fontSize,
            TextAlignment textAlignment)
        {
            var typeface = new Typeface(fontFamily, fontStyle, fontWeight);

            // The null foreground brush is enough because the layout is only measured here and
            // never drawn.
            TextLayout textLayout = new TextLayout(
                text,
                typeface,
                fontSize,
                null,
                textAlignment);

            return textLayout.Width;
        }

        public static double GetButtonHorizontalPadding()
        {
            Application app = Application.Current;

            // A missing resource yields 0 instead of throwing; a found resource must be a
            // Thickness or the cast below throws.
            if (!app.TryFindResource("ButtonPadding", out object resource))
                return 0;

            Thickness resourceThickness = (Thickness)resource;
            return resourceThickness.Left + resourceThickness.Right;
        }

        public static double GetSplitButtonHorizontalPadding()
        {
            Application app = Application.Current;

            if (!app.TryFindResource("SplitButtonSecondaryButtonSize", out object resource))
                return 0;

            // Adds the secondary button's size, stored as a double, to the button padding; for
            // example 24 + 8 + 8 = 40. If the size resource is missing, 0 is returned even when
            // ButtonPadding exists.
            return (double)resource + GetButtonHorizontalPadding();
        }

        public static double GetTextBoxHorizontalPadding()
        {
            Application app = Application.Current;

            if (!app.TryFindResource("TextBoxPadding", out object resource))
                return 0;

            Thickness resourceThickness = (Thickness)resource;
            return resourceThickness.Left + resourceThickness.Right;
        }

        const double DEFAULT_FONT_SIZE = 12;
    }
}
