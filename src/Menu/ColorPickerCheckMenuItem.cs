/*
 * Builds a menu item with a checkbox icon and a header, and puts a color picker in the item's
 * right-hand slot once the item's template is applied. Color changes from the picker are passed to
 * a callback the caller supplies. Event handlers are attached through an EventExceptionsCatcher in
 * the constructor and detached in Dispose, which must be called to unhook them.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Media;

using AppUiFramework.Exceptions;

namespace AppUiFramework.Menu
{
    public class ColorPickerCheckMenuItem
    {
        public MenuItem MenuItem { get { return mMenuItem; } }

        public ColorPicker ColorPicker { get { return mColorPicker; } }

        public ColorPickerCheckMenuItem()
        {
            mCheckBox = ControlBuilder.Checkboxes.CreateCheckBox(false);
            mCheckBox.IsChecked = true;

            mMenuItem = MenuBuilder.BuildMenuItem(string.Empty);
            mMenuItem.Classes.Add(MenuBuilder.Classes.CheckBoxMenuItem);

            mMenuItem.Icon = mCheckBox;

            mColorPicker = ControlBuilder.ColorPickers.CreateColorPicker();
            mColorPicker.Width = 55;
            mColorPicker.Height = 18;

            // Both handlers are registered through mEventExceptionsCatcher, and Dispose removes
            // them with the matching Unset calls in reverse order.
            mEventExceptionsCatcher.SetPropertyChangedEvent(
                mColorPicker, ColorPicker_PropertyChanged);

            mEventExceptionsCatcher.SetTemplateAppliedEvent(
                mMenuItem, MenuItem_TemplateApplied);
        }

        public void Dispose()
        {
            mEventExceptionsCatcher.UnsetTemplateAppliedEvent(
                mMenuItem, MenuItem_TemplateApplied);

            mEventExceptionsCatcher.UnsetPropertyChangedEvent(
                mColorPicker, ColorPicker_PropertyChanged);
        }

        public string Header
        {
            get { return (string)mMenuItem.Header; }
            set { mMenuItem.Header = value; }
        }

        public bool IsChecked
        {
            get { return mCheckBox.IsChecked.Value; }
            set { mCheckBox.IsChecked = value; }
        }

        public Action<Color> OnColorChangedAction
        {
            set => mOnColorChangedAction = value;
        }

        /// <summary>
        /// The picker can only be placed once the template exists, so it is inserted here into the
        /// presenter named PART_RightControl, each time a template is applied.
        /// </summary>
        void MenuItem_TemplateApplied(
            object sender,
            Avalonia.Controls.Primitives.TemplateAppliedEventArgs e)
        {
            ContentPresenter rightControlContentPresenter =
                e.NameScope.Find<ContentPresenter>("PART_RightControl");

            rightControlContentPresenter.Content = mColorPicker;
        }

        void ColorPicker_PropertyChanged(
            object sender,
            AvaloniaPropertyChangedEventArgs args)
        {
            // The handler sees changes to every picker property, so anything other than the color
            // property is ignored before the callback runs.
            if (!args.Property.Equals(ColorView.ColorProperty))
                return;

            mOnColorChangedAction(mColorPicker.Color);
        }

        Action<Color> mOnColorChangedAction;

        readonly MenuItem mMenuItem;
        readonly ColorPicker mColorPicker;
        readonly CheckBox mCheckBox;
        readonly EventExceptionsCatcher mEventExceptionsCatcher =
            new EventExceptionsCatcher();
    }
}
