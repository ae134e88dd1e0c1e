// Stand-in for Codice.LogWrapper.ILog of the host program's logging assembly, which cannot be had.
namespace Codice.LogWrapper
{
    public interface ILog
    {
        void ErrorFormat(string format, params object[] args);
        void DebugFormat(string format, params object[] args);
    }
}
