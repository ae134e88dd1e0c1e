/*
 * Creates CheckBox controls: plain, pre-checked, with a text label, with any control as content,
 * or three-state. The nested Classes holds style-class names for callers to add. A text label
 * becomes a TextBlock with a 5-pixel left gap and passes through the content overload, so it also
 * gets vertical centering.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

using AppUiFramework.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Checkboxes
        {
            public class Classes
            {
                public const string MenuItemCheckBox = "menuItemCheckBox";
                public const string FullCheck = "fullCheck";
                public const string HalfCheck = "halfCheck";
                public const string Red = "red";
                public const string Green = "green";
                public const string Large = "large";
                public const string Small = "small";
                public const string EmbeddedInControl = "embeddedInControl";
            }

            public static CheckBox CreateCheckBox()
            {
                CheckBox result = new CheckBox();
                return result;
            }

            public static CheckBox CreateCheckBox(bool isChecked)
            {
                CheckBox result = CreateCheckBox();
                result.IsChecked = isChecked;

                return result;
            }

            public static CheckBox CreateCheckBox(string text)
            {
                TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock();
                textBlock.Margin = new Thickness(left: 5, top: 0, right: 0, bottom: 0);
                textBlock.Text = text;
                return CreateCheckBox(textBlock);
            }

            /// <summary>
            /// Centers the check box in its slot and its content against the check glyph.
            /// </summary>
            public static CheckBox CreateCheckBox(Control content)
            {
                CheckBox result = CreateCheckBox();

                result.VerticalAlignment = VerticalAlignment.Center;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.Content = content;
                return result;
            }

            /// <summary>
            /// IsThreeState lets clicks cycle through the null (indeterminate) state too. MinHeight
            /// is cleared so the fixed 19-pixel height holds even where a theme sets a larger
            /// minimum.
            /// </summary>
            public static CheckBox CreateThreeStateCheckBox(string text)
            {
                CheckBox result = CreateCheckBox(text);
                result.IsThreeState = true;
                result.MinHeight = 0.0d;
                result.Height = 19.0d;
                return result;
            }
        }
    }
}
