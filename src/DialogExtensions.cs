using System.Threading;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;

namespace AppUiFramework
{
    public static class DialogExtensions
    {
        /// <summary>
        /// Shows the dialog modally and returns its result once it closes. Called on the interface
        /// thread, which keeps running its messages meanwhile.
        /// </summary>
        public static T ShowDialogSync<T>(this Window dialog, Window owner)
        {
            return WaitFor(dialog.ShowDialog<T>(owner));
        }

        public static IInputElement GetFocusedElement(this TopLevel topLevel)
        {
            return topLevel.FocusManager?.GetFocusedElement();
        }

        internal static T WaitFor<T>(Task<T> task)
        {
            using (CancellationTokenSource done = new CancellationTokenSource())
            {
                task.ContinueWith(
                    _ => done.Cancel(),
                    TaskScheduler.FromCurrentSynchronizationContext());

                Dispatcher.UIThread.MainLoop(done.Token);
            }

            return task.GetAwaiter().GetResult();
        }
    }
}
