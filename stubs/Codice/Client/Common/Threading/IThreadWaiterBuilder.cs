// Stand-in for Codice.Client.Common.Threading.IThreadWaiterBuilder of the host program's client
// assembly: what the program registers with ThreadWaiter.Initialize.
namespace Codice.Client.Common.Threading
{
    public interface IThreadWaiterBuilder
    {
        IThreadWaiter GetWaiter();
        IThreadWaiter GetWaiter(int timerIntervalMilliseconds);
        IThreadWaiter GetModalWaiter();
        IThreadWaiter GetModalWaiter(int timerIntervalMilliseconds);
        IPlasticTimer GetTimer(int timerIntervalMilliseconds, ThreadWaiter.TimerTick timerTickDelegate);
    }
}
