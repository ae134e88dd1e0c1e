/*
 * A single shared builder hands out interface-thread timers at normal priority that call the given
 * tick delegate, and starts them at once when asked.
 */
using Avalonia.Threading;

using Codice.Client.Common.Threading;

namespace AppUiFramework.Threading
{
    /// <summary>
    /// Builds the timers of PlasticThreadWaiterBuilder: interface-thread timers that call the tick
    /// every interval.
    /// </summary>
    internal class PlasticTimerBuilder : IPlasticTimerBuilder
    {
        internal static IPlasticTimerBuilder Get()
        {
            return mInstance;
        }

        IPlasticTimer IPlasticTimerBuilder.Get(
            bool bStart, int timerIntervalMilliseconds, ThreadWaiter.TimerTick timerTickDelegate)
        {
            // Passing the same value twice makes the first tick wait one full interval, like the
            // others.
            PlasticDispatcherTimer result = new PlasticDispatcherTimer(
                timerIntervalMilliseconds, timerIntervalMilliseconds, DispatcherPriority.Normal);
            result.Tick += (sender, e) => timerTickDelegate();

            if (bStart)
                result.Start();

            return result;
        }

        static readonly PlasticTimerBuilder mInstance = new PlasticTimerBuilder();
    }
}
