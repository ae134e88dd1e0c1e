/*
 * Cell data for a row that shows a checkbox next to its text. It carries the checkbox state and
 * the callback to run with the row's node when the checkbox is clicked. IsChecked is nullable, so
 * a third, indeterminate state can be passed through.
 */
using System.Collections.Generic;

using Avalonia.Controls.Documents;
using Avalonia.Media;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class CheckablePlasticTableCell<T> : PlasticTableCell where T : class
    {
        public delegate void OnCheckBoxClicked(T node, bool isChecked);

        internal readonly bool HideCheckbox;
        internal readonly bool? IsChecked;
        internal readonly IList<string> Classes;
        internal readonly OnCheckBoxClicked OnCheckBoxClickedDelegate;

        public CheckablePlasticTableCell(
            bool? isChecked,
            string text,
            IImage image,
            StyleType style,
            ColorType color,
            OnCheckBoxClicked onCheckBoxClickedDelegate,
            InlineCollection inlines = null,
            IList<string> classes = null):
                base(text, image, style, color, inlines)
        {
            IsChecked = isChecked;
            // Null unless the caller passes extra style class names.
            Classes = classes;
            OnCheckBoxClickedDelegate = onCheckBoxClickedDelegate;
        }
    }
}
