// Stand-in for Codice.Client.Common.Threading.IPlasticTimer of the host program's client
// assembly: a timer that calls its tick every interval while started.
namespace Codice.Client.Common.Threading
{
    public interface IPlasticTimer
    {
        void Start();
        void Stop();
    }
}
