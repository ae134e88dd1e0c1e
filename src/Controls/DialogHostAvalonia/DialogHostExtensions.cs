using Avalonia.Controls;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    public static class DialogHostExtensions
    {
        /// <summary>
        /// Shows the content as the host's dialog and returns the result it is closed with, or
        /// the default when it is closed without one. Called on the interface thread, which keeps
        /// running its messages meanwhile.
        /// </summary>
        public static T ShowDialogSync<T>(
            this Control content,
            DialogHost host,
            DialogOpenedEventHandler opened,
            DialogClosingEventHandler closing)
        {
            object result = DialogExtensions.WaitFor(host.Show(content, opened, closing));
            return result is T typed ? typed : default;
        }
    }
}
