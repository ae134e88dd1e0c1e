/*
 * Cell data for text that can act as a link: the base cell gets no image, and the callback
 * receives the row's node of type T.
 */
using PlasticGui;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class ClickablePlasticTableCell<T> : PlasticTableCell where T : class
    {
        /// <summary>
        /// Invoked with the row's node, so handlers know which row was clicked.
        /// </summary>
        public delegate void OnLinkClicked(T node);

        internal readonly bool IsClickable;
        internal readonly OnLinkClicked OnLinkClickedDelegate;

        public ClickablePlasticTableCell(
            bool isClickable,
            string text,
            StyleType style,
            ColorType color,
            OnLinkClicked onLinkClickedDelegate):
                base(text, null, style, color)
        {
            IsClickable = isClickable;
            OnLinkClickedDelegate = onLinkClickedDelegate;
        }
    }
}
