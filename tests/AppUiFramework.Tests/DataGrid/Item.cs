/*
 * A test row type with a name and a size, plus helpers that make lists of rows and a PlasticTable
 * over them. BuildTable supplies default columns, cells, comparers and a filter, so tests pass
 * only what they check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Layout;

using AppUiFramework.DataGrid;
using AppUiFramework.DataGrid.CellPanels;
using AppUiFramework.DataGrid.Table;

namespace AppUiFramework.Tests.DataGrid
{
    /// <summary>
    /// A row of the test tables, and the table a program would build over such rows.
    /// </summary>
    internal class Item
    {
        internal readonly string Name;
        internal readonly int Size;

        internal Item(string name, int size)
        {
            Name = name;
            Size = size;
        }

        /// <summary>
        /// Sizes are 10 times the position plus one. List("a", "b") gives a at 10 and b at 20, so
        /// sorting by size keeps the list order.
        /// </summary>
        internal static List<Item> List(params string[] names)
        {
            return names.Select((name, i) => new Item(name, (i + 1) * 10)).ToList();
        }

        /// <summary>
        /// Without columns the table shows Name, 120 wide, and a right-aligned Size column. The
        /// default cell shows the name in the Name column and the size as text in any other.
        /// </summary>
        internal static PlasticTable<Item> BuildTable(
            string serializationName, Func<string, Item, PlasticTableCell> cellFunc = null, params PlasticTableColumn[] columns)
        {
            return new PlasticTable<Item>(
                columns.Length > 0 ? columns : new[]
                {
                    new PlasticTableColumn("Name", 120, PlasticTableColumn.RenderType.Text),
                    new PlasticTableColumn("Size", int.MaxValue, PlasticTableColumn.RenderType.Text, HorizontalAlignment.Right)
                },
                cellFunc ?? ((column, item) => new PlasticTableCell(column == "Name" ? item.Name : item.Size.ToString())),
                item => item.Name,
                new SameName(),
                new Dictionary<string, IComparer<Item>>
                {
                    { "Name", Comparer<Item>.Create((x, y) => string.CompareOrdinal(x.Name, y.Name)) },
                    { "Size", Comparer<Item>.Create((x, y) => x.Size.CompareTo(y.Size)) }
                },
                (text, items) => items.Where(item => item.Name.Contains(text)).ToList(),
                PlasticTable<Item>.SelectionType.Multiple,
                "Name",
                true,
                serializationName,
                new Thickness(0));
        }

        /// <summary>
        /// Rows count as equal when their names match, whatever their sizes. Equals accepts nulls,
        /// with two nulls equal, but GetHashCode needs a non-null item.
        /// </summary>
        class SameName : IEqualityComparer<Item>
        {
            public bool Equals(Item x, Item y)
            {
                return x?.Name == y?.Name;
            }

            public int GetHashCode(Item obj)
            {
                return obj.Name.GetHashCode();
            }
        }
    }
}
