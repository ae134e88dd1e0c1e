using System;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// A text box whose DropDown menu opens with the Down key; choosing one of its items puts the
    /// item's header in the text and raises SelectedIndexChanged.
    /// </summary>
    public class DropDownTextBox : TextBox
    {
        public event EventHandler SelectedIndexChanged;

        public ContextMenu DropDown
        {
            get { return mDropDown; }
            set
            {
                if (mDropDown != null)
                    mDropDown.RemoveHandler(MenuItem.ClickEvent, DropDown_ItemClick);

                mDropDown = value;

                if (mDropDown != null)
                    mDropDown.AddHandler(MenuItem.ClickEvent, DropDown_ItemClick);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Down && mDropDown != null)
            {
                mDropDown.Open(this);
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        void DropDown_ItemClick(object sender, RoutedEventArgs e)
        {
            if (e.Source is not MenuItem item)
                return;

            Text = item.Header?.ToString();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        ContextMenu mDropDown;
    }
}
