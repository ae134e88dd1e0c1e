/*
 * Runs a background operation on the thread pool and reports back to the Avalonia UI thread,
 * giving callers a waiter they can cancel and later query for the exception the operation threw.
 * Each Execute call creates a fresh cancellation source, starts the work with Task.Run, optionally
 * posts progress ticks to the dispatcher from a timer, and posts a final tick plus the completion
 * delegate once the work ends. Cancellation state and the captured exception are fields shared
 * between the worker, the timer callback and UI-thread callers, each guarded by its own lock. The
 * builder hands out these waiters and delegates timer creation to the platform timer builder.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Avalonia.Threading;

using Codice.Client.Common.Threading;
using Codice.LogWrapper;

namespace AppUiFramework.Threading
{
    /// <summary>
    /// Modal and non-modal requests both return the same waiter type, so they behave identically.
    /// </summary>
    public class PlasticThreadWaiterBuilder : IThreadWaiterBuilder
    {
        public PlasticThreadWaiterBuilder()
        {
            mPlasticTimerBuilder = PlasticTimerBuilder.Get();
        }

        /// <summary>
        /// One instance holds a single cancellation source and exception slot, which every Execute
        /// call on that instance overwrites.
        /// </summary>
        private class AsyncThreadWaiter : IThreadWaiter
        {
            Exception IThreadWaiter.Exception
            {
                get { lock (mExceptionLock) { return mException; } }
            }

            internal AsyncThreadWaiter()
                : this(DEFAULT_TIMER_INTERVAL)
            {
            }

            internal AsyncThreadWaiter(int timerIntervalMilliseconds)
            {
                mTimerIntervalMilliseconds = timerIntervalMilliseconds;
            }

            /// <summary>
            /// Returns right away, since the task is discarded. If Cancel runs before the pool
            /// starts the task, the token prevents it from running at all.
            /// </summary>
            void IThreadWaiter.Execute(
                PlasticThread.Operation threadOperationDelegate,
                PlasticThread.Operation afterOperationDelegate,
                PlasticThread.Operation progressTimerTickDelegate)
            {
                CancellationToken token = CreateCancellationToken();

                _ = Task.Run(() =>
                {
                    // A due time of 0 fires the first tick immediately. With the 100 ms default
                    // and a 350 ms operation, ticks fall at roughly 0, 100, 200 and 300 ms, plus
                    // the final tick posted on completion.
                    Timer progressTimer = progressTimerTickDelegate != null
                        ? new Timer(_ =>
                        {
                            // Ticks that fire after Cancel are dropped rather than posted to the
                            // UI thread.
                            if (IsCancellationRequested())
                                return;

                            PlasticDispatcher.InvokeAsync(
                                () => progressTimerTickDelegate(),
                                DispatcherPriority.Render);
                        }, null, 0, mTimerIntervalMilliseconds)
                        : null;

                    try
                    {
                        ExecuteOperation(threadOperationDelegate);

                        // A cancelled run never reaches afterOperationDelegate, although the
                        // exception may still have been recorded.
                        if (IsCancellationRequested())
                            return;

                        // Loaded priority runs below the Render priority used for ticks. The extra
                        // tick lets progress show its final state before the completion delegate
                        // reads the result.
                        PlasticDispatcher.InvokeAsync(() =>
                        {
                            if (progressTimerTickDelegate != null)
                                progressTimerTickDelegate();

                            afterOperationDelegate();
                        }, DispatcherPriority.Loaded);
                    }
                    finally
                    {
                        progressTimer?.Dispose();
                        // Clearing the source after each run turns a later Cancel into a no-op.
                        ClearCancellationToken();
                    }
                }, token);
            }

            void IThreadWaiter.Execute(
                PlasticThread.Operation threadOperationDelegate,
                PlasticThread.Operation afterOperationDelegate)
            {
                ((IThreadWaiter)this).Execute(
                    threadOperationDelegate,
                    afterOperationDelegate,
                    null);
            }

            /// <summary>
            /// Only sets the flag; an operation already running is not interrupted and keeps going
            /// to completion.
            /// </summary>
            void IThreadWaiter.Cancel()
            {
                lock (mCancellationLock)
                {
                    if (mCancellationTokenSource == null)
                        return;

                    mCancellationTokenSource.Cancel();
                }
            }

            void ExecuteOperation(PlasticThread.Operation operation)
            {
                // Resets the slot so that a waiter used again does not report an earlier run's
                // failure.
                SetException(null);
                try
                {
                    operation();
                }
                catch (Exception ex)
                {
                    SetException(ex);

                    mLog.ErrorFormat(
                        "Error when performing background operation: {0}",
                        ex.Message);

                    mLog.DebugFormat(
                        "Stack trace: {0}",
                        ex.StackTrace);

                    // Only one level is unwrapped: the stored exception becomes the direct inner
                    // exception when one exists, otherwise it stays the outer one.
                    if (ex.InnerException == null)
                        return;

                    SetException(ex.InnerException);
                    mLog.ErrorFormat(
                        "Inner exception: {0}",
                        ex.InnerException.Message);

                    mLog.DebugFormat(
                        "Inner stack trace: {0}",
                        ex.InnerException.StackTrace);
                }
            }

            void SetException(Exception ex)
            {
                lock (mExceptionLock)
                {
                    mException = ex;
                }
            }

            /// <summary>
            /// Returns false both before any Execute and after a run has finished, because the
            /// source is null in both cases.
            /// </summary>
            bool IsCancellationRequested()
            {
                lock (mCancellationLock)
                {
                    if (mCancellationTokenSource == null)
                        return false;

                    return mCancellationTokenSource.IsCancellationRequested;
                }
            }

            CancellationToken CreateCancellationToken()
            {
                lock (mCancellationLock)
                {
                    mCancellationTokenSource = new CancellationTokenSource();

                    return mCancellationTokenSource.Token;
                }
            }

            void ClearCancellationToken()
            {
                lock (mCancellationLock)
                {
                    mCancellationTokenSource = null;
                }
            }

            Exception mException;
            CancellationTokenSource mCancellationTokenSource;

            object mCancellationLock = new object();
            object mExceptionLock = new object();

            readonly int mTimerIntervalMilliseconds;

            const int DEFAULT_TIMER_INTERVAL = 100;

            static readonly ILog mLog = LogManager.GetLogger("AsyncThreadWaiter");
        }

        IThreadWaiter IThreadWaiterBuilder.GetModalWaiter()
        {
            return new AsyncThreadWaiter();
        }

        IThreadWaiter IThreadWaiterBuilder.GetModalWaiter(int timerIntervalMilliseconds)
        {
            return new AsyncThreadWaiter(timerIntervalMilliseconds);
        }

        IPlasticTimer IThreadWaiterBuilder.GetTimer(int timerIntervalMilliseconds, ThreadWaiter.TimerTick timerTickDelegate)
        {
            // The timer comes from the platform timer builder rather than from a waiter.
            return mPlasticTimerBuilder.Get(false, timerIntervalMilliseconds, timerTickDelegate);
        }

        IThreadWaiter IThreadWaiterBuilder.GetWaiter()
        {
            return new AsyncThreadWaiter();
        }

        IThreadWaiter IThreadWaiterBuilder.GetWaiter(int timerIntervalMilliseconds)
        {
            return new AsyncThreadWaiter(timerIntervalMilliseconds);
        }

        IPlasticTimerBuilder mPlasticTimerBuilder;
    }
}
