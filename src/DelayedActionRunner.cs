/*
 * Delays a delegate until a dispatcher timer fires and restarts the wait on every call to Run, so
 * a burst of calls ends in one invocation after the last. Run creates the timer on first use, or
 * tears down a pending one and creates a fresh one. The tick handler stops the timer before it
 * calls the delegate. When IsUnitTesting is set, Run calls the delegate at once.
 */
using System;

using Avalonia.Threading;

using Codice.Client.Common.Threading;

using AppUiFramework.Threading;


namespace AppUiFramework
{
    public class DelayedActionRunner
    {
        /// <summary>
        /// A global switch shared by every runner; while it is true no timer is created.
        /// </summary>
        public static bool IsUnitTesting { get; set; }

        public DelayedActionRunner(int interval, ThreadWaiter.TimerTick timerTickDelegate)
            : this(interval, interval, timerTickDelegate)
        {
        }

        public DelayedActionRunner(int firstTimerInterval, int timerInterval, ThreadWaiter.TimerTick timerTickDelegate)
        {
            mFirstTimerInterval = firstTimerInterval;
            mTimerInterval = timerInterval;
            mTimerTickDelegate = timerTickDelegate;
        }

        public void Run()
        {
            if (IsUnitTesting)
            {
                OnTimerTick();
                return;
            }

            bool bRun = true;

            // A non-null timer means an earlier delay is still pending, and Reset restarts the
            // wait from zero.
            if (mTimer != null)
            {
                bRun = Reset();
            }
            else
            {
                bRun = CreateTimer();
            }

            if (!bRun)
                return;

            mTimer.Start();
        }

        public void Stop()
        {
            if (mTimer == null)
                return;

            mTimer.Stop();
            mTimer.Tick -= OnTimerTick;
            mTimer = null;
        }

        /// <summary>
        /// Stop clears mTimer, so the nested Run takes the CreateTimer path and starts the new
        /// timer itself. Returning false keeps the outer Run from starting it a second time.
        /// </summary>
        bool Reset()
        {
            Stop();
            Run();
            return false;
        }

        bool CreateTimer()
        {
            mTimer = new PlasticDispatcherTimer(
                mFirstTimerInterval,
                mTimerInterval,
                Avalonia.Threading.DispatcherPriority.Normal);

            mTimer.Tick += OnTimerTick;

            return true;
        }

        void OnTimerTick(object sender, EventArgs e)
        {
            OnTimerTick();
        }

        void OnTimerTick()
        {
            // Stopping first clears mTimer, so the delegate may call Run to schedule another
            // delay. Exceptions from the delegate go to ExceptionsHandler instead of propagating.
            Stop();

            try
            {
                mTimerTickDelegate.Invoke();
            }
            catch (Exception ex)
            {
                ExceptionsHandler.HandleException("DelayedActionRunner", ex);
            }
        }

        PlasticDispatcherTimer mTimer;
        readonly ThreadWaiter.TimerTick mTimerTickDelegate;
        readonly int mTimerInterval;
        readonly int mFirstTimerInterval;
    }
}
