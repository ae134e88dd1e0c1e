/*
 * Shows a badge in a table cell. SetData copies colour, icon and text onto the badge control given
 * at construction, then calls the measure-invalidation helper on it.
 */
using Avalonia.Controls;
using Avalonia.Media;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class BadgeCellPanel : Border
    {
        public void SetData(IImage icon, string text, Color color)
        {
            mBadge.Color = color;
            mBadge.Icon = icon;
            mBadge.Text = text;
            Avalonia.Controls.ControlExtensions.InvalidateParentTreeDataGridTemplaceCellsMeasure(mBadge);
        }

        internal BadgeCellPanel(AppUiFramework.Controls.BadgePanel badge)
        {
            mBadge = badge;
        }

        readonly AppUiFramework.Controls.BadgePanel mBadge;
    }
}
