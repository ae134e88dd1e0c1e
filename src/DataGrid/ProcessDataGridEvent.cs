/*
 * Filters TreeDataGrid input events before passing them on. A double tap reaches the handler only
 * when its source lies inside a row. A context request opens the given menu at the pointer
 * position unless it came from a column header.
 */
using System;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.VisualTree;

namespace AppUiFramework.DataGrid
{
    public static class ProcessDataGridEvent 
    {
        public static void DoubleTapped(
            Avalonia.Controls.TreeDataGrid tree,
            Action eventHandler,
            Avalonia.Interactivity.RoutedEventArgs args)
        {
            if (!IsClickedOnRow(tree, args))
                return;

            eventHandler.Invoke();
        }

        public static void ContextRequested(
            Avalonia.Controls.TreeDataGrid tree,
            IPlasticContextMenu menu,
            Avalonia.Controls.Control targetControl,
            Avalonia.Controls.ContextRequestedEventArgs args)
        {
            if (IsClickedOnHeader(args))
                return;

            // The bool result is ignored; the position is taken relative to targetControl, where
            // the menu then opens.
            args.TryGetPosition(targetControl, out Avalonia.Point position);

            menu.Popup(targetControl, position);
        }

        static bool IsClickedOnRow(
           Avalonia.Controls.TreeDataGrid tree,
           Avalonia.Interactivity.RoutedEventArgs args)
        {
            // args.Source must be a Control or the cast throws; TryGetRow looks for the row that
            // holds it.
            return tree.TryGetRow((Control)args.Source, out _);
        }

        static bool IsClickedOnHeader(Avalonia.Interactivity.RoutedEventArgs args)
        {
            // The source may be deep inside the header, such as the text of its title.
            return ((Control)args.Source).FindAncestorOfType<TreeDataGridColumnHeader>(true)
                != null;
        }

        /// <summary>
        /// Lets callers supply any menu that can open at a point given relative to a control.
        /// </summary>
        public interface IPlasticContextMenu
        {
            void Popup(Avalonia.Controls.Control control, Avalonia.Point position);
        }
    }
}
