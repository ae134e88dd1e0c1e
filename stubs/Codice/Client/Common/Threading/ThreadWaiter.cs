// Stand-in for Codice.Client.Common.Threading.ThreadWaiter of the host program's client
// assembly: serves waiters from the builder that the program registers at its start.
namespace Codice.Client.Common.Threading
{
    public static class ThreadWaiter
    {
        public delegate void TimerTick();

        public static void Initialize(IThreadWaiterBuilder builder)
        {
            mBuilder = builder;
        }

        public static IThreadWaiter GetWaiter()
        {
            return mBuilder.GetWaiter();
        }

        static IThreadWaiterBuilder mBuilder;
    }
}
