using System;

using Avalonia;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// Segmented buttons in a row, one of them selected: its items are the segments.
    /// </summary>
    public class ButtonGroup : Avalonia.Controls.ListBox
    {
        public event EventHandler SelectedSegmentChanged;

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == SelectedIndexProperty)
                SelectedSegmentChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
