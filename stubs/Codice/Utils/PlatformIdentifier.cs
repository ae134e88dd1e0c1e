// Stand-in for Codice.Utils.PlatformIdentifier of the host program's utilities assembly.
using System;

namespace Codice.Utils
{
    public static class PlatformIdentifier
    {
        public static bool IsWindows()
        {
            return OperatingSystem.IsWindows();
        }

        public static bool IsMac()
        {
            return OperatingSystem.IsMacOS();
        }
    }
}
