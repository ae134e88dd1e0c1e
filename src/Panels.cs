/*
 * Provides two layout helpers: one lays zoom controls over a main panel, the other centers content
 * both ways in a grid. Both set layout properties on the panels they receive, and those changes
 * stay on them. Each received panel is added as a child, so it must not already have a parent.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Panels
        {
            public static Panel CreatePanelWithZoomControls(Panel mainPanel, Panel zoomControls)
            {
                Panel result = new Panel();

                // A Panel puts all its children in the same space, so zoomControls, added second,
                // draws on top, pinned to the bottom-right corner 30 pixels in from each edge.
                zoomControls.HorizontalAlignment = HorizontalAlignment.Right;
                zoomControls.VerticalAlignment = VerticalAlignment.Bottom;
                zoomControls.Margin = new Thickness(0, 0, 30, 30);

                result.Children.Add(mainPanel);
                result.Children.Add(zoomControls);

                return result;
            }

            /// <summary>
            /// The columns are 1*, Auto, 1*: the Auto column takes the content's width and the two
            /// star columns split the rest equally. With 800 pixels available and 300 of content,
            /// each side gets 250. The inner grid's rows do the same vertically.
            /// </summary>
            public static Panel CreateCenteredContentPanel(Panel contentPanel)
            {
                Grid result = new Grid();

                ColumnDefinition leftColumnDefinition = new ColumnDefinition();
                ColumnDefinition middleColumnDefinition = new ColumnDefinition();
                ColumnDefinition rightColumnDefinition = new ColumnDefinition();

                leftColumnDefinition.Width = new GridLength(1, GridUnitType.Star);
                middleColumnDefinition.Width = GridLength.Auto;
                rightColumnDefinition.Width = new GridLength(1, GridUnitType.Star);

                result.ColumnDefinitions.Add(leftColumnDefinition);
                result.ColumnDefinitions.Add(middleColumnDefinition);
                result.ColumnDefinitions.Add(rightColumnDefinition);

                Grid middleGrid = new Grid();
                Grid.SetRow(middleGrid, 0);
                Grid.SetColumn(middleGrid, 1);

                RowDefinition topRowDefinition = new RowDefinition();
                RowDefinition middleRowDefinition = new RowDefinition();
                RowDefinition bottomRowDefinition = new RowDefinition();

                topRowDefinition.Height = new GridLength(1, GridUnitType.Star);
                middleRowDefinition.Height = GridLength.Auto;
                bottomRowDefinition.Height = new GridLength(1, GridUnitType.Star);

                middleGrid.RowDefinitions.Add(topRowDefinition);
                middleGrid.RowDefinitions.Add(middleRowDefinition);
                middleGrid.RowDefinitions.Add(bottomRowDefinition);

                // The inner grid has no column definitions, so column 0 is its single column; row
                // 1 is the Auto middle row.
                Grid.SetRow(contentPanel, 1);
                Grid.SetColumn(contentPanel, 0);
                middleGrid.Children.Add(contentPanel);
                result.Children.Add(middleGrid);

                return result;
            }
        }
    }
}
