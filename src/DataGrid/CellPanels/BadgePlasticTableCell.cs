/*
 * A table cell with text and an image that also carries a badge colour and width, stored read-only
 * for whatever draws the badge.
 */
using Avalonia.Media;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class BadgePlasticTableCell : PlasticTableCell
    {
        internal readonly Color BadgeColor;
        internal readonly double BadgeWidth;

        public BadgePlasticTableCell(
            string text,
            IImage image,
            Color badgeColor,
            double badgeWidth):
                base(text, image)
        {
            BadgeColor = badgeColor;
            BadgeWidth = badgeWidth;
        }
    }
}
