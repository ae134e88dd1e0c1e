using AppUiFramework.Theme;

using AvaloniaEdit;

namespace AppUiFramework.Controls.RichTextBox
{
    /// <summary>
    /// To display and edit plain or rich text.
    /// </summary>
    public class RichTextBox : TextEditor
    {
        /// <summary>
        /// Theme brushes are read once at construction, so a later theme change does not update
        /// existing instances.
        /// </summary>
        public RichTextBox() : base()
        {
            TextArea.TextView.LinkTextForegroundBrush = ThemeBrushes.GetBrush(ThemeBrushes.Name.HighlightBrush);
            Background = ThemeBrushes.GetBrush(ThemeBrushes.Name.ControlBrush);
        }
    }
}
