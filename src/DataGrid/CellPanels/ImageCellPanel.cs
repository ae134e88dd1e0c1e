/*
 * A bordered image cell: SetData swaps the shown image, tooltip and optional size in place, so one
 * panel can be reused for different cells.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

namespace AppUiFramework.DataGrid.CellPanels
{
    public class ImageCellPanel : Border
    {
        internal ImageCellPanel(Image image)
        {
            mImage = image;
        }

        internal void SetData(
            IImage source,
            double imageWidth,
            double imageHeight,
            object tooltip,
            IBrush brush)
        {
            ToolTip.SetTip(this, tooltip);
            mImage.Source = source;

            mImage.InvalidateParentTreeDataGridTemplaceCellsMeasure();

            // DEFAULT_SIZE (-1) means no size was given, so the image keeps its current width; the
            // same applies to height below.
            if (imageWidth != PlasticTableCell.DEFAULT_SIZE)
                mImage.Width = imageWidth;

            if (imageHeight != PlasticTableCell.DEFAULT_SIZE)
                mImage.Height = imageHeight;

            // A null source hides the image instead of leaving an empty slot.
            mImage.IsVisible = source != null;
        }

        readonly Image mImage;
    }
}
