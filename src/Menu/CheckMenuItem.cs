/*
 * Wraps an Avalonia MenuItem whose icon is a checkbox and gives it a text header and a checked
 * state. The checkbox itself always stays checked and disabled, and the checked state is shown by
 * making that checkbox visible or hidden.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;

namespace AppUiFramework.Menu
{
    public class CheckMenuItem
    {
        public MenuItem MenuItem { get { return mMenuItem; } }

        public CheckMenuItem()
        {
            mCheckBox = ControlBuilder.Checkboxes.CreateCheckBox(false);

            mCheckBox.Width = 18;
            mCheckBox.IsEnabled = false;
            mCheckBox.IsChecked = true;

            mCheckBox.Classes.Add("menuItemCheckBox");

            mMenuItem = MenuBuilder.BuildMenuItem(string.Empty);
            mMenuItem.Classes.Add(MenuBuilder.Classes.CheckBoxMenuItem);

            mMenuItem.Icon = mCheckBox;
        }

        public string Header
        {
            get { return (string)mMenuItem.Header; }
            set { mMenuItem.Header = value; }
        }

        /// <summary>
        /// Reads and writes the checkbox's visibility, not its IsChecked value, so false hides the
        /// tick entirely.
        /// </summary>
        public bool IsChecked
        {
            get { return mCheckBox.IsVisible; }
            set { mCheckBox.IsVisible = value; }
        }

        readonly MenuItem mMenuItem;
        readonly CheckBox mCheckBox;
    }
}
