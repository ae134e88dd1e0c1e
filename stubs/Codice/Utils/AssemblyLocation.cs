// Stand-in for Codice.Utils.AssemblyLocation of the host program's utilities assembly.
using System.IO;
using System.Reflection;

namespace Codice.Utils
{
    public static class AssemblyLocation
    {
        public static string GetAssemblyDirectory(Assembly assembly)
        {
            return Path.GetDirectoryName(Path.GetFullPath(assembly.Location));
        }
    }
}
