/*
 * Generic table over a TreeDataGrid whose flat source holds T rows, with cells built by a
 * caller-supplied cellFunc. Construction loads saved column widths and sort state under a
 * serialization name, builds one template column per PlasticTableColumn and hooks key,
 * cell-prepared and cell-clearing events. Dispose saves the live column layout and unhooks the
 * same events. Rows arrive through FillEntriesAndSelectRows, which keeps the unfiltered list so
 * ApplyFilter can filter it again later. Every refill tries to restore the selection using the
 * same-object comparer. cellFunc runs both when a template first builds a cell control and again
 * each time the grid prepares that cell for a row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Models.TreeDataGrid;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Threading;

using Codice.Client.Common.Threading;

using PlasticAvalonia.Ui;

using AppUiFramework.DataGrid.CellPanels;
using PlasticGui;
using PlasticGui.WorkspaceWindow;
using Avalonia.VisualTree;
using Avalonia.Controls.Presenters;
using AppUiFramework.Threading;
using Avalonia.Layout;
using AppUiFramework.Exceptions;

namespace AppUiFramework.DataGrid.Table
{
    public class PlasticTable<T> : IPlasticTable<T>, IFilterableTable
        where T : class
    {
        public TreeDataGrid Table { get { return mTable; } }

        /// <summary>
        /// Single-cell overload: wraps cellFunc so each call yields a one-element array, then
        /// defers to the array constructor.
        /// </summary>
        public PlasticTable(
            PlasticTableColumn[] columns,
            Func<string, T, PlasticTableCell> cellFunc,
            Func<T, string> searchValueFunc,
            IEqualityComparer<T> sameObjectComparer,
            Dictionary<string, IComparer<T>> sorters,
            Func<string, IList<T>, IList<T>> filterFunc,
            SelectionType selectionType,
            string defaultSortColumnName,
            bool defaultAscendingSort,
            string serializationName,
            Thickness borderThickness,
            Action<IEnumerable<T>> afterItemsChangedAction = null)
        : this (
            columns,
            (columnName, node) => new PlasticTableCell[] { cellFunc(columnName, node) },
            searchValueFunc,
            sameObjectComparer,
            sorters,
            filterFunc,
            selectionType,
            defaultSortColumnName,
            defaultAscendingSort,
            serializationName,
            borderThickness,
            afterItemsChangedAction)
        {
        }

        public PlasticTable(
            PlasticTableColumn[] columns,
            Func<string, T, PlasticTableCell[]> cellFunc,
            Func<T, string> searchValueFunc,
            IEqualityComparer<T> sameObjectComparer,
            Dictionary<string, IComparer<T>> sorters,
            Func<string, IList<T>, IList<T>> filterFunc,
            SelectionType selectionType,
            string defaultSortColumnName,
            bool defaultAscendingSort,
            string serializationName,
            Thickness borderThickness,
            Action<IEnumerable<T>> afterItemsChangedAction = null)
        {
            mColumns = columns;
            mCellFunc = cellFunc;
            mSameObjectComparer = sameObjectComparer;
            mFilterFunc = filterFunc;
            mSerializationName = serializationName;
            mAfterItemsChangedAction = afterItemsChangedAction;

            mTable = ControlBuilder.TreeDataGrids.CreateTreeDataGrid(borderThickness);

            // Saved widths and sort column are read from the config file, with the default sort
            // column and order passed along for the case where none is stored.
            TreeDataGridConfig.Data columnsData = TreeDataGridConfig.Storage.Load(
                serializationName,
                PlasticGuiConfig.GetConfigFile(),
                columns,
                defaultSortColumnName,
                defaultAscendingSort);

            mSource = BuildTableSource(columns, cellFunc, searchValueFunc, sorters, columnsData);

            // Only SelectionType.Single limits the grid to one selected row; Multiple leaves
            // multi-selection on.
            mSource.RowSelection.SingleSelect = selectionType == SelectionType.Single;

            mTable.BeginInit();
            mTable.Source = mSource;
            mTable.EndInit();

            // The select-all shortcut is hooked only when several rows can be selected. Dispose
            // checks the same flag, so the handler is unhooked exactly when it was hooked.
            if (!mSource.RowSelection.SingleSelect)
                mEventExceptionsCatcher.SetKeyDownEvent(mTable, Table_KeyDown);

            mEventExceptionsCatcher.SetCellPreparedEvent(mTable, Table_CellPrepared);
            mEventExceptionsCatcher.SetCellClearingEvent(mTable, Table_CellClearing);
        }

        public bool HasSelectedRows()
        {
            return TableOperations.HasSelectedRows(mTable);
        }

        public int GetSelectedRowsCount()
        {
            return mTable.RowSelection.Count;
        }

        /// <summary>
        /// Returns the first of the selected nodes, or null when nothing is selected.
        /// </summary>
        public T GetSelectedRow()
        {
            List<T> listData = GetSelectedRows();

            if (listData.Count == 0)
                return null;

            return listData[0];
        }

        public List<T> GetSelectedRows()
        {
            return DataGridOperations.GetSelectedNodes<T>(mTable);
        }

        public void SelectAll()
        {
            TableOperations.SelectAllRows(mTable);
        }

        public void SetSelectedRows(List<T> entriesToSelect)
        {
            TableOperations.SetSelectedRows(
                mTable,
                entriesToSelect,
                DataGridOperations.GetFirstSelectedRow(mTable),
                mSameObjectComparer);
        }

        /// <summary>
        /// Counts the last full entry list, before any filter; 0 until the first fill.
        /// </summary>
        public int GetUnfilteredCount()
        {
            if (mModelEntries == null)
                return 0;

            return mModelEntries.Count;
        }

        /// <summary>
        /// Column state is saved from mTable.Columns, so widths and sort changed by the user are
        /// what get stored, not the values loaded at construction.
        /// </summary>
        public void Dispose()
        {
            TreeDataGridConfig.Storage.Save(
                TreeDataGridConfig.BuildData.FromColumns(mTable.Columns),
                mSerializationName,
                PlasticGuiConfig.GetConfigFile());

            if (!mSource.RowSelection.SingleSelect)
                mEventExceptionsCatcher.UnsetKeyDownEvent(mTable, Table_KeyDown);

            mEventExceptionsCatcher.UnsetCellPreparedEvent(mTable, Table_CellPrepared);
            mEventExceptionsCatcher.UnsetCellClearingEvent(mTable, Table_CellClearing);

            mSource.Dispose();
        }

        /// <summary>
        /// Only the select-all shortcut is consumed; any other key is left unhandled for other
        /// handlers.
        /// </summary>
        void Table_KeyDown(object sender, KeyEventArgs keyEvent)
        {
            if (!GetPlasticShortcut.ForSelectAll().Matches(keyEvent))
                return;

            keyEvent.Handled = true;
            TableOperations.SelectAllRows(mTable);
        }

        /// <summary>
        /// Runs whenever the grid prepares a cell. It looks up the node by row index, asks cellFunc
        /// for that column's cells and updates the existing control, so a control reused for
        /// another row shows that row's data.
        /// </summary>
        void Table_CellPrepared(object sender, TreeDataGridCellEventArgs e)
        {
            T node = DataGridOperations.GetNodeAtRow<T>(mTable, e.RowIndex);

            PlasticTableColumn column = mColumns[e.ColumnIndex];

            PlasticTableCell[] cells = mCellFunc(column.Name, node);

            PlasticTableCellBuilder.UpdateCellControl(
                column.RenderTypes, cells, e.Cell, node);
        }

        /// <summary>
        /// Disposes the cell control according to the column's render types when the grid clears
        /// the cell.
        /// </summary>
        void Table_CellClearing(object sender, TreeDataGridCellEventArgs e)
        {
            PlasticTableColumn column = mColumns[e.ColumnIndex];

            PlasticTableCellBuilder.DisposeCellControl(
                column.RenderTypes, e.Cell);
        }

        void IPlasticTable<T>.FillEntriesAndSelectRows(
            IList<T> entries,
            List<T> entriesToSelect,
            string currentFilter)
        {
            // Stored as the unfiltered model before filling, so later ApplyFilter calls start from
            // the full list, not the filtered one.
            mModelEntries = entries;

            FillEntriesAndSelectRows(entries, entriesToSelect, currentFilter);
        }

        void IFilterableTable.ApplyFilter(Filter filter)
        {
            // Nothing filled yet, so there is nothing to filter.
            if (mModelEntries == null)
                return;

            // Passing null as the selection makes the refill keep whatever rows are selected now.
            FillEntriesAndSelectRows(mModelEntries, null, filter.FilterString);
        }

        void FillEntriesAndSelectRows(
            IList<T> entries,
            List<T> entriesToSelect,
            string currentFilter)
        {
            // Without explicit entries, the currently selected nodes are reselected after the
            // refill, matched by mSameObjectComparer.
            if (entriesToSelect == null || entriesToSelect.Count == 0)
                entriesToSelect = GetSelectedRows();

            // Captured before Items is replaced and handed to SetSelectedRows as the fallback row
            // index when none of the entries is found in the new rows.
            int defaultRow = DataGridOperations.GetFirstSelectedRow(mTable);

            // Renders the filtered list when a filter applies, otherwise every entry.
            mSource.Items = GetEntriesToRender(
                entries,
                GetFilterEntries(currentFilter, entries, mFilterFunc));

            // The callback receives the items actually rendered, which are the filtered ones when
            // a filter is active.
            if (mAfterItemsChangedAction != null)
                mAfterItemsChangedAction(mSource.Items);

            TableOperations.SetSelectedRows(
                mTable,
                entriesToSelect,
                defaultRow,
                mSameObjectComparer);
        }

        static FlatTreeDataGridSource<T> BuildTableSource(
            PlasticTableColumn[] columns,
            Func<string, T, PlasticTableCell[]> cellFunc,
            Func<T, string> searchValueFunc,
            Dictionary<string, IComparer<T>> sorters,
            TreeDataGridConfig.Data configData)
        {
            // Starts with no items; FillEntriesAndSelectRows assigns Items later.
            FlatTreeDataGridSource<T> result = new FlatTreeDataGridSource<T>(null);

            IColumn<T> sortColumn = null;

            foreach (PlasticTableColumn column in columns)
            {
                // A column with no sorter gets a null comparer, which Sort turns into null
                // comparisons for that column.
                sorters.TryGetValue(column.Name, out IComparer<T> comparer);

                IColumn<T> dataGridColumn = BuildTemplateColumn(
                    column,
                    configData.GetColumnWidth(column.Name, column.DefaultWidth),
                    cellFunc,
                    searchValueFunc,
                    comparer);

                result.Columns.Add(dataGridColumn);

                // If several columns match the saved sort, the last one in the array wins.
                if (configData.IsSortColumn(column.Name))
                    sortColumn = dataGridColumn;
            }

            // No saved sort column means the rows keep source order.
            if (sortColumn == null)
                return result;

            ListSortDirection direction = configData.IsAscendingSortOrder ?
                ListSortDirection.Ascending : ListSortDirection.Descending;

            ((ITreeDataGridSource)result).SortBy(sortColumn, direction);
            // SortBy orders the source; the column's SortDirection is set as well so the column
            // itself records the direction.
            sortColumn.SortDirection = direction;

            return result;
        }

        static IColumn<T> BuildTemplateColumn(
            PlasticTableColumn column,
            int columnWidth,
            Func<string, T, PlasticTableCell[]> cellFunc,
            Func<T, string> searchValueFunc,
            IComparer<T> comparer)
        {
            string header = column.Name;

            // The build function reports any exception from cellFunc and returns null instead of
            // letting it escape the grid. The true argument lets built controls be reused, and
            // Table_CellPrepared refreshes them.
            var template = new FuncDataTemplate<T>((node, ns) =>
            {
                try
                {
                    return BuildCellControl(column, cellFunc, node);
                }
                catch (Exception ex)
                {
                    ExceptionsHandler.HandleException(ex);
                    return null;
                }
            }, true);

            // Both directions share one comparer; the descending one negates its result.
            // Type-to-search matches on searchValueFunc.
            TemplateColumnOptions<T> options =
                new TemplateColumnOptions<T>()
                {
                    CompareAscending = Sort(comparer, false),
                    CompareDescending = Sort(comparer, true),
                    IsTextSearchEnabled = true,
                    TextSearchValueSelector = searchValueFunc,
                };

            // The column header is the column name, and no editing template is given.
            TemplateColumn<T> result = new TemplateColumn<T>(
                header,
                template,
                null,
                GetGridLength(columnWidth),
                options);

            result.Tag = column;

            return result;
        }

        /// <summary>
        /// int.MaxValue marks a star column taking the remaining space (1*). Any other width is in
        /// pixels, e.g. 120 gives a 120-pixel column.
        /// </summary>
        static GridLength GetGridLength(int defaultWidth)
        {
            if (defaultWidth == int.MaxValue)
                return new GridLength(1, GridUnitType.Star);

            return new GridLength(defaultWidth, GridUnitType.Pixel);
        }

        static Control BuildCellControl(
            PlasticTableColumn column,
            Func<string, T, PlasticTableCell[]> cellFunc,
            T node)
        {
            // A null node gets no cell control.
            if (node == null)
                return null;

            PlasticTableCell[] cells = cellFunc(column.Name, node);

            return PlasticTableCellBuilder.CreateCellControl(
                column.RenderTypes,
                cells,
                column.ContentAlignment,
                node);
        }

        /// <summary>
        /// A null comparer yields a null Comparison. Descending flips the sign, so a comparer
        /// result of 1 becomes -1. A throwing comparer is reported and counted as equal (0), so the
        /// sort can go on.
        /// </summary>
        static Comparison<T> Sort(IComparer<T> comparer, bool bDescending)
        {
            if (comparer == null)
                return null;

            return (x, y) =>
            {
                try
                {
                    int iResult = comparer.Compare(x, y);
                    return bDescending ? -iResult : iResult;
                }
                catch (Exception ex)
                {
                    ExceptionsHandler.HandleException(ex);
                    return 0;
                }
            };
        }

        /// <summary>
        /// Null stands for "no filter", either when there is no filter function or when the text is
        /// null or empty. The filter function receives the full entry list.
        /// </summary>
        static IList<T> GetFilterEntries(
            string filterText,
            IList<T> entries,
            Func<string, IList<T>, IList<T>> filterFunc)
        {
            if (filterFunc == null ||
                string.IsNullOrEmpty(filterText))
                return null;

            return filterFunc(filterText, entries);
        }

        static IList<T> GetEntriesToRender(IList<T> modelEntries, IList<T> filteredEntries)
        {
            return filteredEntries != null ? filteredEntries : modelEntries;
        }

        public enum SelectionType
        {
            Single,
            Multiple
        }

        readonly TreeDataGrid mTable;
        readonly Func<string, IList<T>, IList<T>> mFilterFunc;
        readonly IEqualityComparer<T> mSameObjectComparer;
        readonly FlatTreeDataGridSource<T> mSource;
        readonly Func<string, T, PlasticTableCell[]> mCellFunc;
        readonly PlasticTableColumn[] mColumns;
        readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();

        /// <summary>
        /// Holds the last full entry list; it stays null until the first FillEntriesAndSelectRows.
        /// </summary>
        volatile IList<T> mModelEntries;
        readonly Action<IEnumerable<T>> mAfterItemsChangedAction;
        readonly string mSerializationName;
    }
}
