/*
 * Builds paths to decorator, icon and help files under theme/avalonia. The base folder is chosen
 * from where the executing assembly lives.
 */
using System.IO;
using System.Reflection;

using Codice.Utils;

namespace AppUiFramework
{
    internal static class ResourceLoader
    {
        internal static string GetDecoratorPath(string decoratorFileName)
        {
            string baseDirectory = GetThemeBaseDirectory(
                Assembly.GetExecutingAssembly());

            return Path.Combine(baseDirectory, DECORATORS_BASE_DIR, decoratorFileName);
        }

        internal static string GetIconPath(string iconFileName)
        {
            string baseDirectory = GetThemeBaseDirectory(
                Assembly.GetExecutingAssembly());

            return Path.Combine(baseDirectory, ICONS_BASE_DIR, iconFileName);
        }

        internal static string GetHelpPath(string helpFileName)
        {
            string baseDirectory = GetThemeBaseDirectory(
                Assembly.GetExecutingAssembly());

            return Path.Combine(baseDirectory, HELP_BASE_DIR, helpFileName);
        }

        /// <summary>
        /// Looks two levels above the assembly folder: for an assembly in /a/b/c, if /a/theme
        /// exists the base is /a, otherwise it is /a/b/c. An icon path is then
        /// /a/theme/avalonia/icons/name or /a/b/c/theme/avalonia/icons/name.
        /// </summary>
        static string GetThemeBaseDirectory(Assembly assembly)
        {
            string codegenTestsDirectory = AssemblyLocation.GetAssemblyDirectory(assembly);

            string platformDirectory = Directory.GetParent(codegenTestsDirectory).Parent.FullName;

            if (Directory.Exists(Path.Combine(platformDirectory, THEME_BASE_DIR_NAME)))
            {
                return platformDirectory;
            }

            return codegenTestsDirectory;
        }

        /// <summary>
        /// Relative folders such as theme/avalonia/decorators, joined with the platform separator.
        /// </summary>
        static string DECORATORS_BASE_DIR =
            Path.Combine(THEME_BASE_DIR_NAME, "avalonia", "decorators");

        static string ICONS_BASE_DIR =
            Path.Combine(THEME_BASE_DIR_NAME, "avalonia", "icons");

        static string HELP_BASE_DIR =
            Path.Combine(THEME_BASE_DIR_NAME, "avalonia", "help");

        const string THEME_BASE_DIR_NAME = "theme";
    }
}
