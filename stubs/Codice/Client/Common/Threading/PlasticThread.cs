// Stand-in for Codice.Client.Common.Threading.PlasticThread of the host program's client
// assembly: the delegate of an operation that a waiter runs.
namespace Codice.Client.Common.Threading
{
    public static class PlasticThread
    {
        public delegate void Operation();
    }
}
