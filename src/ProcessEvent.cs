/*
 * Opens a context menu at the request's position on the target control.
 */
using Avalonia.Controls;

namespace AppUiFramework
{
    public static class ProcessEvent
    {
        public interface IPlasticContextMenu
        {
            void Popup(Control control, Avalonia.Point position);
        }
        
        public static void ContextRequested(
            IPlasticContextMenu menu,
            Control targetControl,  
            ContextRequestedEventArgs args)
        {
            // The success flag is ignored; the position is relative to targetControl.
            args.TryGetPosition(targetControl, out var position);

            menu.Popup(targetControl, position);
        }
    }
}
