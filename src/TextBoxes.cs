/*
 * Creates text boxes for single-line entry, passwords, search, multiline input and read-only
 * selectable labels, and attaches a paste handler to the editable ones. The handler takes over
 * pasting only in boxes that accept neither Return nor Tab. It turns line breaks and tabs in the
 * clipboard text into spaces and then inserts the result over the selection. Boxes that accept
 * either key keep the default paste. Style-class names in Classes select the search, clear,
 * reveal, drop-down and label looks.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;

using Avalonia.Controls;
using Codice.Client.Common.Threading;

using AppUiFramework.Controls;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class TextBoxes
        {
            public class Classes
            {
                internal const string SelectableLabel = "selectablelabel";
                internal const string ClearButton = "clearButton";
                internal const string RevealButton = "revealPasswordButton";
                internal const string Search = "search";
                public const string DropDown = "dropDown";
                internal const string NoBackground = "nobg";
                internal const string SquareCorners = "squarecorners";
            }

            public static TextBox CreateTextBox()
            {
                // An empty string rather than null, so Text reads "" until edited.
                return CreateTextBox(string.Empty);
            }

            public static TextBox CreateTextBox(string text)
            {
                TextBox textBox = new TextBox();
                textBox.Text = text;
                textBox.VerticalContentAlignment = VerticalAlignment.Center;
                textBox.AcceptsReturn = false;
                // Subscribes the static sanitizer; RemovePasteSanitizer undoes this.
                textBox.PastingFromClipboard += SanitizeTextWhenPasting;
                return textBox;
            }

            public static TextBox CreateTextBox(string text, string placeHolderText)
            {
                TextBox result = CreateTextBox(text);
                result.Watermark = placeHolderText;
                return result;
            }

            /// <summary>
            /// Built directly instead of through CreateTextBox, repeating its settings.
            /// PasswordChar shows every character as '•' while Text holds the real value, and the
            /// revealPasswordButton class is for the theme to match.
            /// </summary>
            public static TextBox CreatePasswordTextBox()
            {
                TextBox result = new TextBox();
                result.Text = string.Empty;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.PasswordChar = '•';
                result.Classes.Add(Classes.RevealButton);
                result.AcceptsReturn = false;

                result.PastingFromClipboard += SanitizeTextWhenPasting;
                return result;
            }

            /// <summary>
            /// Carries the search and clearButton classes; AcceptsReturn false keeps the paste
            /// handler active.
            /// </summary>
            public static TextBox CreateSearchTextBox()
            {
                TextBox result = new TextBox();
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.Classes.Add(Classes.Search);
                result.Classes.Add(Classes.ClearButton);
                result.AcceptsReturn = false;

                result.PastingFromClipboard += SanitizeTextWhenPasting;
                return result;
            }

            /// <summary>
            /// Adds dropDown on top of the search classes, so selectors for plain search boxes
            /// still match.
            /// </summary>
            public static TextBox CreateDropDownSearchTextBox()
            {
                TextBox result = new TextBox();
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.Classes.Add(Classes.Search);
                result.Classes.Add(Classes.ClearButton);
                result.Classes.Add(Classes.DropDown);
                result.AcceptsReturn = false;

                result.PastingFromClipboard += SanitizeTextWhenPasting;
                return result;
            }

            /// <summary>
            /// Built on CreateTextBox, so the paste handler is attached, but AcceptsReturn true
            /// makes it return without handling the event, so the default paste keeps line breaks.
            /// Top alignment starts the text at the top of a tall box.
            /// </summary>
            public static TextBox CreateTextBoxMultiline(string placeHolderText)
            {
                TextBox result = CreateTextBox();
                result.VerticalContentAlignment = VerticalAlignment.Top;
                result.TextWrapping = TextWrapping.Wrap;
                result.AcceptsReturn = true;
                result.Watermark = placeHolderText;
                return result;
            }

            public static TextBox CreateSelectableLabel()
            {
                // Passes null, so the label starts with no text instead of "".
                return CreateSelectableLabel(null);
            }

            /// <summary>
            /// Read-only, borderless, not a tab stop and with its vertical scroll bar hidden, so it
            /// reads like a label while its text can still be selected and copied. No paste handler
            /// is attached because the user cannot edit it.
            /// </summary>
            public static TextBox CreateSelectableLabel(string text)
            {
                TextBox result = new TextBox();
                result.BorderThickness = new Thickness(0);
                result.Text = text;
                result.TextWrapping = TextWrapping.NoWrap;
                result.VerticalAlignment = VerticalAlignment.Center;
                result.IsReadOnly = true;
                result.Classes.Add(Classes.SelectableLabel);

                KeyboardNavigation.SetIsTabStop(result, false);

                result.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, Avalonia.Controls.Primitives.ScrollBarVisibility.Hidden);
                return result;
            }

            /// <summary>
            /// Multiline variant: it wraps, accepts Return, and shows a vertical scroll bar only
            /// when the text overflows.
            /// </summary>
            public static TextBox CreateSelectableMultilineLabel()
            {
                TextBox result = new TextBox();
                result.AcceptsReturn = true;
                result.TextWrapping = TextWrapping.Wrap;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.IsReadOnly = true;
                result.Classes.Add(Classes.SelectableLabel);

                KeyboardNavigation.SetIsTabStop(result, false);

                result.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, Avalonia.Controls.Primitives.ScrollBarVisibility.Auto);
                return result;
            }

            public static void AddH5Class(TextBox textBox)
            {
                textBox.Classes.Add(ControlBuilder.TextClasses.Typography.h5);
            }

            public static void AddNoBackgroundClass(TextBox textBox)
            {
                textBox.Classes.Add(Classes.NoBackground);
            }

            public static void RemoveNoBackgroundClass(TextBox textBox)
            {
                textBox.Classes.Remove(Classes.NoBackground);
            }

            public static void AddSquareCornersClass(TextBox textBox)
            {
                textBox.Classes.Add(Classes.SquareCorners);
            }

            /// <summary>
            /// Sets the DropDown menu and the text, and attaches the sanitizer as the other
            /// editable boxes do.
            /// </summary>
            public static DropDownTextBox CreateDropDownTextBox(string text, ContextMenu dropDown)
            {
                DropDownTextBox result = new DropDownTextBox();
                result.DropDown = dropDown;
                result.Text = text;
                result.PastingFromClipboard += SanitizeTextWhenPasting;
                return result;
            }

            /// <summary>
            /// The handler is a static method, so the delegate built here equals the one added and
            /// the removal matches; removing it from a box that never had it does nothing.
            /// </summary>
            public static void RemovePasteSanitizer(TextBox textBox)
            {
                textBox.PastingFromClipboard -= SanitizeTextWhenPasting;
            }

            public static void AddSelectableLabelClass(TextBox textBox)
            {
                textBox.Classes.Add(Classes.SelectableLabel);
            }

            public static void RemoveSelectableLabelClass(TextBox textBox)
            {
                textBox.Classes.Remove(Classes.SelectableLabel);
            }

            public static void AddLabelClass(TextBox textBox)
            {
                textBox.Classes.Add(ControlBuilder.TextClasses.ForegroundColor.label);
            }

            /// <summary>
            /// async void because event handlers return void. Everything runs inside try, so
            /// exceptions thrown before or after the await go to ExceptionsHandler instead of
            /// escaping the handler.
            /// </summary>
            static async void SanitizeTextWhenPasting(object sender, RoutedEventArgs args)
            {
                try
                {
                    if (sender is not TextBox textBox)
                        return;

                    // A box that accepts Return or Tab is left alone: the event stays unhandled
                    // and the default paste inserts the text as it is.
                    if (textBox.AcceptsReturn || textBox.AcceptsTab)
                        return;

                    // Marked handled before the first await, because routing of the event ends
                    // once the handler yields; if it were set later, the default paste would also
                    // run. After this line, every early return means nothing is pasted.
                    args.Handled = true;

                    TopLevel topLevel = TopLevel.GetTopLevel(textBox);
                    if (topLevel == null)
                        return;

                    if (topLevel.Clipboard == null)
                        return;

                    string pastedText = await topLevel.Clipboard.GetTextAsync();
                    if (string.IsNullOrEmpty(pastedText))
                        return;

                    // Example: "a" + NewLine + "b" becomes "a b". Each line break, CR-LF, LF or CR
                    // alike, turns into one space.
                    if (!textBox.AcceptsReturn)
                        pastedText = pastedText.ReplaceLineEndings(" ");

                    // Tabs become spaces one for one, so "a\tb" pastes as "a b".
                    if (!textBox.AcceptsTab)
                        pastedText = pastedText.Replace("\t", " ");

                    // Text and selection are read after the await, so they reflect the box as it
                    // stands when the clipboard text arrives.
                    string text = textBox.Text;
                    if (text == null)
                        text = string.Empty;

                    // SelectionStart is past SelectionEnd when the user selects backwards, so Min
                    // and Max put them in order. With Text "hello", start 4 and end 1: removing 3
                    // characters from index 1 gives "ho", inserting "XY" at 1 gives "hXYo", and
                    // the caret goes to 3. With no selection both values are the caret and nothing
                    // is removed.
                    int selectionStart = System.Math.Min(textBox.SelectionStart, textBox.SelectionEnd);
                    int selectionEnd = System.Math.Max(textBox.SelectionStart, textBox.SelectionEnd);

                    string newText = text.Remove(selectionStart, selectionEnd - selectionStart).Insert(selectionStart, pastedText);
                    int newSelectionStart = selectionStart + pastedText.Length;

                    // Text is set before the caret so the new index applies to the new text; equal
                    // start and end leave the caret just after the inserted text, with nothing
                    // selected.
                    textBox.Text = newText;
                    textBox.SelectionStart = newSelectionStart;
                    textBox.SelectionEnd = newSelectionStart;
                }
                catch (System.Exception ex)
                {
                    ExceptionsHandler.HandleException(ex);
                }
            }
        }
    }
}
