/*
 * Creates a word-wrapping RichTextBox with an optional watermark (null by default) that does not
 * take the Tab key as text.
 */
using AppUiFramework.Controls.RichTextBox;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class RichTextBoxes
        {
            public static RichTextBox CreateTextBoxMultiline(string watermarkText = null)
            {
                RichTextBox result = new RichTextBox();
                result.Watermark = watermarkText;
                result.Options.AcceptsTab = false;
                result.WordWrap = true;
                return result;
            }
        }
    }
}
