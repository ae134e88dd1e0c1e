// Stand-in for Codice.Utils.OpenBrowser of the host program's utilities assembly: opens a URL
// with the desktop's default handler.
using System;
using System.Diagnostics;

using Codice.LogWrapper;

namespace Codice.Utils
{
    public static class OpenBrowser
    {
        public static bool TryOpen(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(
                    OperatingSystem.IsWindows() ? url : OperatingSystem.IsMacOS() ? "open" : "xdg-open")
                {
                    Arguments = OperatingSystem.IsWindows() ? string.Empty : url,
                    UseShellExecute = OperatingSystem.IsWindows()
                });
                return true;
            }
            catch (Exception ex)
            {
                mLog.ErrorFormat("Can't open {0}: {1}", url, ex.Message);
                return false;
            }
        }

        static readonly ILog mLog = LogManager.GetLogger("OpenBrowser");
    }
}
