// Stand-in for Codice.Client.Common.Threading.IThreadWaiter of the host program's client
// assembly: runs an operation off the interface thread and a follow-up on it.
using System;

namespace Codice.Client.Common.Threading
{
    public interface IThreadWaiter
    {
        Exception Exception { get; }

        void Execute(
            PlasticThread.Operation threadOperationDelegate,
            PlasticThread.Operation afterOperationDelegate);

        void Execute(
            PlasticThread.Operation threadOperationDelegate,
            PlasticThread.Operation afterOperationDelegate,
            PlasticThread.Operation progressTimerTickDelegate);

        void Cancel();
    }
}
