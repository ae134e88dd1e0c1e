/*
 * Helpers for TreeDataGrid: a focusable grid with a given border, template columns that build each
 * cell from a function, and style-class toggles for a disabled look and row hover highlight.
 * Columns have no header and take one star share of the width, so several such columns split the
 * width equally.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class TreeDataGrids
        {
            private static class Classes
            {
                internal const string Disabled = "disabled";
                internal const string RowHoverHighlight = "rowHoverHighlight";
            }

            public static TreeDataGrid CreateTreeDataGrid(Thickness borderThickness)
            {
                TreeDataGrid dataGridControl = new TreeDataGrid();
                dataGridControl.BorderThickness = borderThickness;
                // Focusable lets the grid itself take keyboard focus.
                dataGridControl.Focusable = true;
                return dataGridControl;
            }

            public static IColumn<T> CreateTemplateColumn<T>(Func<Control> cellFunc, bool bSupportsRecycling = true)
            {
                // Ignores the row item and calls cellFunc for each cell, so every cell gets
                // whatever control cellFunc returns, independent of its row.
                return CreateTemplateColumn<T>(_ => cellFunc(), bSupportsRecycling);
            }

            public static IColumn<T> CreateTemplateColumn<T>(Func<T, Control> cellFunc, bool bSupportsRecycling = true)
            {
                // With recycling on, a control built for one row may be reused for another, so
                // cellFunc's control should take row values through bindings rather than from
                // cellData alone.
                return new TemplateColumn<T>(null, new FuncDataTemplate<T>((cellData, _) => cellFunc(cellData), bSupportsRecycling), null, new GridLength(1, GridUnitType.Star));
            }

            public static void AddDisabledClass(TreeDataGrid treeDataGrid)
            {
                // Only adds a style class; IsEnabled is not changed here.
                treeDataGrid.Classes.Add(Classes.Disabled);
            }

            public static void RemoveDisabledClass(TreeDataGrid treeDataGrid)
            {
                treeDataGrid.Classes.Remove(Classes.Disabled);
            }

            public static void AddRowHoverHighlight(TreeDataGridRow row)
            {
                // A null row is ignored, so callers can pass a row lookup result directly.
                if (row == null)
                    return;
                row.Classes.Add(Classes.RowHoverHighlight);
            }
        }
    }
}
