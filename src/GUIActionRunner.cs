/*
 * Runs actions on the UI thread through PlasticDispatcher at Loaded priority, or runs them inline
 * when the caller is already that thread. IsInvokeNeeded treats managed thread id 1 as the UI
 * thread. All dispatch calls go through one shared lock.
 */
using System;
using System.Threading;

using Codice.LogWrapper;

using AppUiFramework.Threading;

using avalon = Avalonia.Threading;
using System.Threading.Tasks;

namespace AppUiFramework
{
    public class GUIActionRunner
    {
        /// <summary>
        /// Blocks the caller until the action has finished on the UI thread, and holds mLock for
        /// that whole wait.
        /// </summary>
        public static void RunGuiAction(Action action)
        {
            if (!IsInvokeNeeded())
            {
                action.Invoke();
                return;
            }

            lock (mLock)
            {
                PlasticDispatcher
                    .InvokeAsync(action, avalon.DispatcherPriority.Loaded).GetAwaiter()
                    .GetResult();
            }
        }

        /// <summary>
        /// Returns the dispatcher's task without waiting, so the lock is held only while the call
        /// is queued.
        /// </summary>
        public static Task RunGuiAction(Func<Task> function)
        {
            if (!IsInvokeNeeded())
            {
                return function.Invoke();
            }

            lock (mLock)
            {
                return PlasticDispatcher
                    .InvokeAsync(function, avalon.DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Queues the action at the dispatcher's default priority and returns without waiting for
        /// it.
        /// </summary>
        public static void RunDialogActionForTesting(Action action)
        {
            if (!IsInvokeNeeded())
            {
                action.Invoke();
                return;
            }

            lock (mLock)
            {
                PlasticDispatcher
                    .InvokeAsync(action);
            }
        }

        static bool IsInvokeNeeded()
        {
            return Thread.CurrentThread.ManagedThreadId != 1;
        }

        static object mLock = new object();

        static readonly ILog mLog = LogManager.GetLogger("GUIActionRunner");
    }
}
