/*
 * Wraps a DispatcherTimer so that its first tick waits the first interval and each later tick
 * waits the regular one. Each tick is raised again as this class's own Tick event, with the
 * wrapper as sender.
 */
using System;

using Avalonia.Threading;

using Codice.Client.Common.Threading;

namespace AppUiFramework.Threading
{
    /// <summary>
    /// A timer on the interface thread whose first tick comes after its own interval, and the
    /// following ones every interval.
    /// </summary>
    public class PlasticDispatcherTimer : IPlasticTimer
    {
        public event EventHandler Tick;

        public PlasticDispatcherTimer(
            int firstIntervalMilliseconds,
            int intervalMilliseconds,
            DispatcherPriority priority)
        {
            mFirstInterval = TimeSpan.FromMilliseconds(firstIntervalMilliseconds);
            mInterval = TimeSpan.FromMilliseconds(intervalMilliseconds);
            mTimer = new DispatcherTimer(priority) { Interval = mFirstInterval };
            mTimer.Tick += Timer_Tick;
        }

        public void Start()
        {
            // Resetting here makes a restart after Stop wait the first interval again.
            mTimer.Interval = mFirstInterval;
            mTimer.Start();
        }

        public void Stop()
        {
            mTimer.Stop();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // Example: a first interval of 500 ms and an interval of 2000 ms give ticks at 500,
            // 2500 and 4500 ms after Start.
            mTimer.Interval = mInterval;
            Tick?.Invoke(this, EventArgs.Empty);
        }

        readonly DispatcherTimer mTimer;
        readonly TimeSpan mFirstInterval;
        readonly TimeSpan mInterval;
    }
}
