// Stand-in for Codice.Client.Common.Threading.IPlasticTimerBuilder of the host program's client
// assembly.
namespace Codice.Client.Common.Threading
{
    public interface IPlasticTimerBuilder
    {
        IPlasticTimer Get(bool bStart, int timerIntervalMilliseconds, ThreadWaiter.TimerTick timerTickDelegate);
    }
}
