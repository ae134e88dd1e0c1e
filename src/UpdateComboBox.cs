/*
 * Adds a string to a combo box's list when it is missing and selects it. ItemsSource must be a
 * List<string>; it is copied, and the copy is changed.
 */
using System.Collections.Generic;
using Avalonia.Controls;

namespace AppUiFramework
{
    public static class UpdateComboBox
    {
        public static void AddSortedAndSelect(ComboBox comboBox, string item)
        {
            var items = new List<string>((List<string>)comboBox.ItemsSource);
            int itemIndex = items.IndexOf(item);

            if (itemIndex == -1)
                items.Add(item);

            // Sorts with the default string comparer, so existing items may move; the selected
            // index is looked up after sorting.
            items.Sort();
            // Assigns the changed copy: the live list, changed in place, would not be shown.
            comboBox.ItemsSource = items;
            comboBox.SelectedIndex = items.IndexOf(item);
        }

        public static void SelectAddingIfNotExist(ComboBox comboBox, string item)
        {
            var items = new List<string>((List<string>)comboBox.ItemsSource);
            int itemIndex = items.IndexOf(item);

            // An existing item is only selected and ItemsSource is left as it is. A new item is
            // appended to the end without sorting.
            if (itemIndex >= 0)
            {
                comboBox.SelectedIndex = itemIndex;
                return;
            }

            items.Add(item);
            comboBox.ItemsSource = items;
            comboBox.SelectedIndex = items.IndexOf(item);
        }
    }
}
