/*
 * Builds context menus with MenuBuilder and checks them through their applied templates and
 * through the shortcut dispatcher. Each menu is attached to a shown border and opened before
 * template parts such as PART_IconPresenter and PART_RightControl are looked up. Those parts only
 * exist once the popup's template is applied. The shortcut test instead uses a menu that is never
 * opened, and calls ProcessMenuShortcut directly with hand-built key events.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.Menu;

namespace AppUiFramework.Tests.Menu
{
    public class MenuTests
    {
        [AvaloniaFact]
        public void MenuItemShowsItsHoverIconUnderThePointer()
        {
            MenuItem item = MenuBuilder.BuildMenuItem("Open", PlasticImages.Name.IconFolder);
            ContextMenu menu = MenuBuilder.BuildMenu(item);
            ControlBuilderTests.Show(new Border { ContextMenu = menu });
            menu.Open();
            ContentControl icon = item.GetVisualDescendants().OfType<ContentControl>()
                .Single(p => p.Name == "PART_IconPresenter");

            Assert.Same(item.Icon, icon.Content);

            TopLevel popup = TopLevel.GetTopLevel(item);
            // The point 10,10 inside the item is translated into the popup's coordinates, so the
            // move lands on the item. The presenter is then expected to show the IconHoverProperty
            // value instead of Icon. TranslatePoint returns null when the two visuals share no
            // root, and Value then throws.
            popup.MouseMove(item.TranslatePoint(new Point(10, 10), popup).Value);

            Assert.Same(item.GetValue(MenuItemProperties.IconHoverProperty), icon.Content);
            menu.Close();
        }

        [AvaloniaFact]
        public void CheckItemsShowTheirStateAndTheColourPickerReportsItsColour()
        {
            CheckMenuItem check = MenuBuilder.BuildCheckMenuItem("Wrap lines");
            Color reported = default;
            ColorPickerCheckMenuItem colorItem = MenuBuilder.BuildColorPickerCheckMenuItem("Highlight", color => reported = color);
            ContextMenu menu = MenuBuilder.BuildMenu(check.MenuItem, colorItem.MenuItem);
            ControlBuilderTests.Show(new Border { ContextMenu = menu });
            menu.Open();

            // The state changes while the menu is open, so the icon's visibility must follow
            // IsChecked after the item is shown, not only at build time.
            check.IsChecked = false;
            colorItem.ColorPicker.Color = Colors.Orange;

            Assert.False(((Control)check.MenuItem.Icon).IsVisible);
            Assert.Same(colorItem.ColorPicker, colorItem.MenuItem.GetVisualDescendants().OfType<ContentPresenter>()
                .Single(p => p.Name == "PART_RightControl").Content);
            Assert.Equal(Colors.Orange, reported);
            menu.Close();
        }

        [AvaloniaFact]
        public void ShortcutReachesTheFirstEnabledItemWithThatGesture()
        {
            List<string> clicked = new List<string>();
            KeyGesture gesture = new KeyGesture(Key.D, KeyModifiers.Control);
            MenuItem disabled = new MenuItem { Header = "disabled", InputGesture = gesture, IsEnabled = false };
            MenuItem nested = new MenuItem { Header = "nested", InputGesture = gesture };
            MenuItem parent = new MenuItem { Header = "parent", Items = { nested } };
            MenuItem later = new MenuItem { Header = "later", InputGesture = gesture };
            // Ctrl+D is bound to three items in menu order: disabled, nested under parent, and
            // later. The expected clicks hold only nested. So the dispatcher skips disabled items,
            // looks inside submenus and stops at the first match. The availability check runs
            // afterwards and adds no click.
            foreach (MenuItem item in new[] { disabled, nested, later })
                item.Click += (sender, e) => clicked.Add((string)item.Header);
            ContextMenu menu = MenuBuilder.BuildMenu(disabled, parent, later);

            KeyEventArgs ctrlD = new KeyEventArgs { Key = Key.D, KeyModifiers = KeyModifiers.Control };
            KeyEventArgs ctrlE = new KeyEventArgs { Key = Key.E, KeyModifiers = KeyModifiers.Control };

            Assert.True(ProcessMenuShortcut.ForKeyEvent(menu, ctrlD));
            Assert.False(ProcessMenuShortcut.ForKeyEvent(menu, ctrlE));
            Assert.True(ProcessMenuShortcut.IsShortcutAvailableForKeyEvent(menu, ctrlD));
            Assert.Equal(new[] { "nested" }, clicked);
        }
    }
}
