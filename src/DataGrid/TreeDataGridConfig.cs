/*
 * Saves and restores the column widths and sort state of a tree data grid in one section of a
 * configuration file. BuildData.FromColumns captures the live columns into a Data object.
 * Storage.Save writes that object under keys prefixed by the grid name, and Storage.Load reads
 * those keys back, using column defaults for missing values. Column names are normalized by
 * GetNormalizedColumnName, which strips spaces and lowercases them. The normalized names serve as
 * dictionary keys and inside configuration keys, so lookups on both sides must pass through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Avalonia.Controls.Models.TreeDataGrid;

using PlasticGui;

namespace AppUiFramework.DataGrid
{
    public static class TreeDataGridConfig
    {
        /// <summary>
        /// Width and sort state keyed by normalized column name; FromColumns leaves SortColumn
        /// empty when no column is sorted.
        /// </summary>
        public class Data
        {
            public string SortColumn;
            public bool IsAscendingSortOrder;
            public Dictionary<string, int> ColumnWidths;

            internal bool IsSortColumn(string columnName)
            {
                return SortColumn == GetNormalizedColumnName(columnName);
            }

            internal int GetColumnWidth(string columnName, int defaultWidth)
            {
                // Normalizes the display name first, so "Last Modified" finds the "lastmodified"
                // entry; ColumnWidths must already be set.
                if (ColumnWidths.TryGetValue(
                    GetNormalizedColumnName(columnName), out int columnWidth))
                    return columnWidth;

                return defaultWidth;
            }
        }

        internal class BuildData
        {
            /// <summary>
            /// Only the last column that carries a sort direction is kept; with none, SortColumn
            /// stays empty and the order ascending.
            /// </summary>
            internal static Data FromColumns(IColumns treeColumns)
            {
                Dictionary<string, int> columnWidths = new Dictionary<string, int>();

                string sortColumn = string.Empty;
                ListSortDirection sortOrder = ListSortDirection.Ascending;

                foreach (IColumn treeColumn in treeColumns)
                {
                    // Each column's Tag must hold its table column object, or the cast throws.
                    PlasticTableColumn column = (PlasticTableColumn)treeColumn.Tag;
                    string normalizedName = GetNormalizedColumnName(column.Name);

                    // Columns whose DefaultWidth is int.MaxValue, and widths that are NaN or
                    // infinite, get no stored width. Two columns whose names normalize to the same
                    // key make Add throw.
                    if (column.DefaultWidth != int.MaxValue && double.IsFinite(treeColumn.ActualWidth))
                        columnWidths.Add(normalizedName, Convert.ToInt32(treeColumn.ActualWidth));

                    if (!treeColumn.SortDirection.HasValue)
                        continue;

                    sortColumn = normalizedName;
                    sortOrder = treeColumn.SortDirection.Value;
                }

                return new Data
                {
                    ColumnWidths = columnWidths,
                    SortColumn = sortColumn,
                    IsAscendingSortOrder = sortOrder == ListSortDirection.Ascending
                };
            }
        }

        public class Storage
        {
            /// <summary>
            /// Returns false without writing when the grid name or file is null or empty. For grid
            /// "Branches", a width goes under "branches.lastmodified.width", and the sort goes
            /// under "branches.sortcolumn" with a value such as "lastmodified,desc".
            /// </summary>
            public static bool Save(Data data, string name, string configFile)
            {
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(configFile))
                    return false;

                Codice.Utils.ConfigurationSection section =
                    Codice.Utils.ConfigurationManager.GetSection(
                        configFile, TREEVIEW_CONFIG_SECTION_NAME);

                foreach (string columnName in data.ColumnWidths.Keys)
                {
                    section.SetInt(
                        BuildColumnWidthKey(name, columnName),
                        data.ColumnWidths[columnName]);
                }

                string isAscending =
                    data.IsAscendingSortOrder ? SORT_TYPE_ASCENDING : SORT_TYPE_DESCENDING;

                section.SetString(
                    BuildSortColumnKey(name),
                    data.SortColumn + COLUMN_SEPARATOR + isAscending);

                // Persists the file only after every value is set on the section.
                Codice.Utils.ConfigurationManager.Save(configFile);
                return true;
            }

            public static Data Load(
                string name,
                string configFile,
                PlasticTableColumn[] columns,
                string defaultSortColumnName,
                bool defaultAscendingSort)
            {
                // Without a grid name or file, every column gets its DefaultWidth and the given
                // default sort.
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(configFile))
                    return GetDataFromDefaults(columns, defaultSortColumnName, defaultAscendingSort);

                Codice.Utils.ConfigurationSection config =
                    Codice.Utils.ConfigurationManager.GetSection(
                        configFile, TREEVIEW_CONFIG_SECTION_NAME);

                return GetDataFromConfigOrDefault(
                    columns,
                    defaultSortColumnName,
                    defaultAscendingSort,
                    name,
                    config);
            }

            static Data GetDataFromDefaults(
                PlasticTableColumn[] columns,
                string defaultSortColumnName,
                bool defaultAscendingSort)
            {
                Dictionary<string, int> columnWidths = new Dictionary<string, int>();

                foreach (PlasticTableColumn column in columns)
                {
                    string normalizedName = GetNormalizedColumnName(column.Name);
                    columnWidths.Add(normalizedName, column.DefaultWidth);
                }

                return new Data
                {
                    ColumnWidths = columnWidths,
                    SortColumn = GetNormalizedColumnName(defaultSortColumnName),
                    IsAscendingSortOrder = defaultAscendingSort
                };
            }

            /// <summary>
            /// Reads each column's stored width, falling back to DefaultWidth, then checks the
            /// stored sort column against the current columns. Empty pieces are dropped when
            /// splitting, so ",asc" (saved with no sort column) splits to ["asc"]. That piece is
            /// then checked as a column name, which sends it to the defaults unless some column is
            /// called that. A value with no order part, such as "name", leaves IsAscendingSortOrder
            /// false, so it loads as descending.
            /// </summary>
            static Data GetDataFromConfigOrDefault(
                PlasticTableColumn[] columns,
                string defaultSortColumnName,
                bool defaultAscendingSort,
                string name,
                Codice.Utils.ConfigurationSection config)
            {
                Data result = new Data
                {
                    ColumnWidths = new Dictionary<string, int>()
                };

                List<string> normalizedColumnNames = new List<string>();

                foreach (PlasticTableColumn column in columns)
                {
                    string normalizedName = GetNormalizedColumnName(column.Name);
                    normalizedColumnNames.Add(normalizedName);

                    int width = config.GetInt(
                        BuildColumnWidthKey(name, normalizedName),
                        column.DefaultWidth);

                    result.ColumnWidths.Add(normalizedName, width);
                }

                string sortColumn = config.GetString(BuildSortColumnKey(name), string.Empty);

                string[] sortColumnAndOrder = SplitValues(sortColumn);

                if (sortColumnAndOrder.Length == 0 ||
                    !normalizedColumnNames.Contains(sortColumnAndOrder[0]))
                {
                    result.SortColumn = GetNormalizedColumnName(defaultSortColumnName);
                    result.IsAscendingSortOrder = defaultAscendingSort;
                    return result;
                }

                result.SortColumn = sortColumnAndOrder[0];

                if (sortColumnAndOrder.Length > 1)
                    result.IsAscendingSortOrder = sortColumnAndOrder[1] == SORT_TYPE_ASCENDING;

                return result;
            }

            static string[] SplitValues(string str)
            {
                return str.Split(
                    COLUMN_SEPARATOR.ToCharArray(),
                    StringSplitOptions.RemoveEmptyEntries);
            }

            static string BuildSortColumnKey(string name)
            {
                return name.ToLowerInvariant() + KEY_SEPARATOR + SORT_COLUMN_KEY;
            }

            /// <summary>
            /// Only name is lowercased here; title is used as given, so callers pass names that are
            /// already normalized.
            /// </summary>
            static string BuildColumnWidthKey(string name, string title)
            {
                return name.ToLowerInvariant() +
                    KEY_SEPARATOR +
                    title +
                    KEY_SEPARATOR +
                    WIDTH_COLUMN_KEY;
            }

            /// <summary>
            /// Separates the sort column from its order in the stored value; SplitValues splits on
            /// each character of it.
            /// </summary>
            const string COLUMN_SEPARATOR = ",";

            const string KEY_SEPARATOR = ".";
            const string SORT_COLUMN_KEY = "sortcolumn";
            const string WIDTH_COLUMN_KEY = "width";

            const string SORT_TYPE_ASCENDING = "asc";
            const string SORT_TYPE_DESCENDING = "desc";

            /// <summary>
            /// One section holds every grid's values; the lowercased grid name prefix keeps their
            /// keys apart.
            /// </summary>
            const string TREEVIEW_CONFIG_SECTION_NAME = "TreeDataGridConfig";
        }

        /// <summary>
        /// Removes spaces and lowercases with the invariant culture, so "Last Modified" becomes
        /// "lastmodified"; a null name throws.
        /// </summary>
        static string GetNormalizedColumnName(string columnName)
        {
            return columnName.Replace(" ", string.Empty).ToLowerInvariant();
        }
    }
}
