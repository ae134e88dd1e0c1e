// Stand-in for Codice.Client.Common.Threading.ExceptionsHandler of the host program's client
// assembly: logs an exception that a handler or an operation let through, instead of letting it
// end the program.
using System;

using Codice.LogWrapper;

namespace Codice.Client.Common.Threading
{
    public static class ExceptionsHandler
    {
        public static void HandleException(Exception ex)
        {
            HandleException(null, ex);
        }

        public static void HandleException(string origin, Exception ex)
        {
            mLog.ErrorFormat("Unexpected error{0}: {1}", origin == null ? string.Empty : " in " + origin, ex.Message);
            mLog.DebugFormat("Stack trace: {0}", ex.StackTrace);
        }

        public static void LogException(string origin, Exception ex)
        {
            mLog.ErrorFormat("{0}: {1}", origin, ex.Message);
        }

        static readonly ILog mLog = LogManager.GetLogger("ExceptionsHandler");
    }
}
