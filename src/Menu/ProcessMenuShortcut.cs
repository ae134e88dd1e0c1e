/*
 * Finds and triggers menu items by keyboard shortcut. Items are searched depth-first in order,
 * checking each item's own input gesture before its submenu, and the first match wins. Only
 * MenuItem entries take part, so other controls in the item lists are skipped. The availability
 * check ignores whether items are enabled, while ForKeyEvent accepts only enabled items and then
 * raises a click on the match.
 */
using System.Collections.Generic;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace AppUiFramework.Menu
{
    public static class ProcessMenuShortcut
    {
        public static bool IsShortcutAvailableForKeyEvent(
            ContextMenu contextMenu,
            KeyEventArgs keyEvent)
        {
            // An empty menu answers false without building a list.
            if (contextMenu.ItemCount == 0)
                return false;

            return IsShortcutAvailableForKeyEvent(
                contextMenu.Items.OfType<MenuItem>().ToList(),
                keyEvent);
        }

        public static bool IsShortcutAvailableForKeyEvent(
            List<MenuItem> menuItems,
            KeyEventArgs keyEvent)
        {
            // Passes false for checkIsEnabled, so a disabled item with a matching gesture still
            // counts as available.
            return GetMenuItemForKeyEvent(
                menuItems, keyEvent, false) != null;
        }

        public static bool ForKeyEvent(
            ContextMenu contextMenu,
            KeyEventArgs keyEvent)
        {
            if (contextMenu.ItemCount == 0)
                return false;

            return ForKeyEvent(
                contextMenu.Items.OfType<MenuItem>().ToList(),
                keyEvent);
        }

        public static bool ForKeyEvent(
            List<MenuItem> menuItems,
            KeyEventArgs keyEvent)
        {
            MenuItem item = GetMenuItemForKeyEvent(
                menuItems, keyEvent);

            if (item == null)
                return false;

            // A routed ClickEvent is raised on the item, so its Click handlers run as if it had
            // been clicked.
            item.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
            
            return true;
        }

        static MenuItem GetMenuItemForKeyEvent(
            List<MenuItem> menuItems,
            KeyEventArgs keyEvent,
            bool checkIsEnabled = true)
        {
            if (menuItems.Count == 0)
                return null;

            foreach (MenuItem subItem in menuItems)
            {
                // When checkIsEnabled is true, a disabled match is not returned. The search then
                // goes on into that item's children and later siblings, so a deeper or later
                // enabled item with the same gesture can be found instead.
                if (subItem.InputGesture != null &&
                    subItem.InputGesture.Matches(keyEvent) &&
                    IsEnabled(checkIsEnabled, subItem))
                {
                    return subItem;
                }

                if (subItem.ItemCount == 0)
                    continue;

                MenuItem foundItem = GetMenuItemForKeyEvent(
                    subItem.Items.OfType<MenuItem>().ToList(),
                    keyEvent,
                    checkIsEnabled);

                if (foundItem != null)
                    return foundItem;
            }

            return null;
        }

        static bool IsEnabled(
            bool checkIsEnabled,
            MenuItem menuItem)
        {
            if (!checkIsEnabled)
                return true;

            return menuItem.IsEnabled;
        }
    }
}
