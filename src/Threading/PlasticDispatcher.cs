/*
 * Thin wrappers that queue work on the Avalonia interface thread and return a Task that completes
 * once the work has run.
 */
using System;
using System.Threading.Tasks;

using Avalonia.Threading;

namespace AppUiFramework.Threading
{
    /// <summary>
    /// Queues work on the interface thread.
    /// </summary>
    public static class PlasticDispatcher
    {
        public static Task InvokeAsync(Action action)
        {
            // GetTask turns the dispatcher operation into a Task that callers can await.
            return Dispatcher.UIThread.InvokeAsync(action).GetTask();
        }

        public static Task InvokeAsync(Action action, DispatcherPriority priority)
        {
            return Dispatcher.UIThread.InvokeAsync(action, priority).GetTask();
        }

        public static Task InvokeAsync(Func<Task> function, DispatcherPriority priority)
        {
            // This overload already returns a Task, so no GetTask is needed.
            return Dispatcher.UIThread.InvokeAsync(function, priority);
        }

        public static Task<T> InvokeAsync<T>(Func<T> function)
        {
            return Dispatcher.UIThread.InvokeAsync(function).GetTask();
        }
    }
}
