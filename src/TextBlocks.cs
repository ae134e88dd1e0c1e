/*
 * Creates TextBlock and SelectableTextBlock controls and tags them with style-class names from the
 * private TextClasses. Typography classes (h1 to h5, description) are kept apart from foreground
 * classes (h2, label, textDescriptor, error). Factories build on CreateTextBlock and set text,
 * wrapping, margins or weight; the Add and Remove helpers change classes on existing blocks. The
 * look comes from selectors on those names, so the strings must match what the styles use.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class TextBlocks
        {
            /// <summary>
            /// A SelectableTextBlock derives from TextBlock and lets the user select and copy its
            /// text.
            /// </summary>
            public static SelectableTextBlock CreateSelectableTextBlock()
            {
                SelectableTextBlock result = new SelectableTextBlock();
                return result;
            }

            public static SelectableTextBlock CreateSelectableTextBlock(string text)
            {
                SelectableTextBlock result = new SelectableTextBlock();
                result.Text = text;
                return result;
            }

            public static TextBlock CreateTextBlock()
            {
                TextBlock result = new TextBlock();
                return result;
            }

            public static TextBlock CreateTextBlockAutoTooltip()
            {
                return new AppUiFramework.Controls.TextBlockAutoTooltip();
            }

            /// <summary>
            /// Carries the same two classes as CreateDescriptionTextBlock but on an auto-tooltip
            /// block with no text; callers set Text.
            /// </summary>
            public static TextBlock CreateDescriptionAutoTooltipTextBlock()
            {
                TextBlock result = CreateTextBlockAutoTooltip();
                result.Classes.Add(ControlBuilder.TextClasses.Typography.description);
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.textDescriptor);
                return result;
            }

            /// <summary>
            /// Returned as TextBlock, so callers see only TextBlock members unless they cast.
            /// </summary>
            public static TextBlock CreateSelectableTextBlockAutoTooltip()
            {
                return new AppUiFramework.Controls.SeletableTextBlockAutoTooltip();
            }

            public static TextBlock CreateTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Text = text;
                return result;
            }

            /// <summary>
            /// Takes one class from each group: description from typography and textDescriptor from
            /// foreground color.
            /// </summary>
            public static TextBlock CreateDescriptionTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Text = text;
                result.Classes.Add(ControlBuilder.TextClasses.Typography.description);
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.textDescriptor);
                return result;
            }

            public static TextBlock CreateLabelTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Text = text;
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.label);
                return result;
            }

            /// <summary>
            /// Wrap breaks lines at the block's width, so the block needs a constrained width:
            /// inside an unconstrained horizontal panel it stays on one line.
            /// </summary>
            public static TextBlock CreateMultilineTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.TextWrapping = TextWrapping.Wrap;
                result.Text = text;
                return result;
            }

            public static TextBlock CreateMultilineLabelTextBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.TextWrapping = TextWrapping.Wrap;
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.label);
                result.Text = text;
                return result;
            }

            public static TextBlock CreateTextDescriptorBlock(string text)
            {
                TextBlock result = CreateTextBlock(text);
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.textDescriptor);
                return result;
            }

            public static TextBlock CreateMultilineTextDescriptorBlock(string text)
            {
                TextBlock result = CreateTextBlock();
                result.TextWrapping = TextWrapping.Wrap;
                result.Text = text;
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.textDescriptor);
                return result;
            }

            /// <summary>
            /// Wrapped, centered text with 15 pixels above and 5 on each side. ForegroundColor.h2
            /// is the same string as Typography.h2, so this block also matches any h2 typography
            /// selector.
            /// </summary>
            public static TextBlock CreateEmptyStateMessage(string text)
            {
                TextBlock result = CreateMultilineTextBlock(text);
                result.Margin = new Thickness(5, 15, 5, 0);
                result.TextAlignment = TextAlignment.Center;
                result.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.h2);
                return result;
            }

            /// <summary>
            /// h1 with 5 pixels of margin below; CreateSubTitle below does the same with h3.
            /// </summary>
            public static TextBlock CreateTitle(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Margin = new Thickness(0, 0, 0, 5);
                result.Text = text;
                result.Classes.Add(ControlBuilder.TextClasses.Typography.h1);
                return result;
            }

            public static TextBlock CreateSubTitle(string text)
            {
                TextBlock result = CreateTextBlock();
                result.Margin = new Thickness(0, 0, 0, 5);
                result.Text = text;
                result.Classes.Add(ControlBuilder.TextClasses.Typography.h3);
                return result;
            }

            /// <summary>
            /// FontWeight is set as a local value, which overrides any weight that style classes
            /// would set.
            /// </summary>
            public static TextBlock CreateBoldTextBlock(string text)
            {
                TextBlock textBlock = CreateTextBlock(text);
                textBlock.FontWeight = FontWeight.Bold;
                return textBlock;
            }

            public static SelectableTextBlock CreateBoldSelectableTextBlock(string text)
            {
                SelectableTextBlock textBlock = CreateSelectableTextBlock(text);
                textBlock.FontWeight = FontWeight.Bold;
                return textBlock;
            }

            /// <summary>
            /// Each helper adds one typography class and removes none. A block given h1 and then h3
            /// carries both, and where both set the same property the later-declared style takes
            /// precedence.
            /// </summary>
            public static void AddH1Class(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.h1);
            }

            public static void AddH2Class(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.h2);
            }

            public static void AddH3Class(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.h3);
            }

            public static void AddH4Class(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.h4);
            }

            public static void AddH5Class(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.h5);
            }

            public static void AddDescriptionClass(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.Typography.description);
            }

            public static void AddTextDescriptorClass(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.ForegroundColor.textDescriptor);
            }

            public static void AddErrorClass(TextBlock textBlock)
            {
                textBlock.Classes.Add(TextClasses.ForegroundColor.error);
            }

            /// <summary>
            /// Pairs with AddErrorClass; if the class is absent, the block's classes are left
            /// unchanged.
            /// </summary>
            public static void RemoveErrorClass(TextBlock textBlock)
            {
                textBlock.Classes.Remove(TextClasses.ForegroundColor.error);
            }
        }

        /// <summary>
        /// Private to ControlBuilder but reachable from every class nested in it, which is how
        /// TextBoxes uses these names. Typography.h2 and ForegroundColor.h2 are both "h2", so
        /// adding either gives the same class.
        /// </summary>
        private static class TextClasses
        {
            internal static class Typography
            {
                internal const string h1 = "h1";
                internal const string h2 = "h2";
                internal const string h3 = "h3";
                internal const string h4 = "h4";
                internal const string description = "description";
                internal const string h5 = "h5";
            }

            internal static class ForegroundColor
            {
                internal const string h2 = "h2";
                internal const string label = "label";
                internal const string textDescriptor = "textDescriptor";
                internal const string error = "error";
            }
        }
    }
}
