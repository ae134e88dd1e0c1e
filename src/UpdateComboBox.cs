using System.Collections.Generic;
using Avalonia.Controls;

namespace AppUiFramework
{
    public static class UpdateComboBox
    {
        /// <summary>
        /// Assumes ItemsSource is a List&lt;string&gt;; any other source throws on the cast.
        /// </summary>
        public static void AddSortedAndSelect(ComboBox comboBox, string item)
        {
            var items = (List<string>)comboBox.ItemsSource;
            int itemIndex = items.IndexOf(item);

            if (itemIndex == -1)
                items.Add(item);

            items.Sort();
            // Assigns a copy: the same list again would not be shown.
            comboBox.ItemsSource = new List<string>(items);
            comboBox.SelectedIndex = items.IndexOf(item);
        }

        public static void SelectAddingIfNotExist(ComboBox comboBox, string item)
        {
            var items = (List<string>)comboBox.ItemsSource;
            int itemIndex = items.IndexOf(item);

            if (itemIndex >= 0)
            {
                comboBox.SelectedIndex = itemIndex;
                return;
            }

            items.Add(item);
            comboBox.ItemsSource = new List<string>(items);
            comboBox.SelectedIndex = items.IndexOf(item);
        }
    }
}
