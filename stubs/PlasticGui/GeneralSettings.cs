// Stand-in for PlasticGui.GeneralSettings of the host program's GUI assembly: the colour theme
// saved in the "General" section of a config file.
using Codice.Utils;

namespace PlasticGui
{
    public static class GeneralSettings
    {
        public static string GetColorTheme(string configFile)
        {
            return ConfigurationManager.GetSection(configFile, SECTION)
                .GetString(COLOR_THEME_KEY, string.Empty);
        }

        public static void SaveColorTheme(string configFile, string theme)
        {
            ConfigurationManager.GetSection(configFile, SECTION).SetString(COLOR_THEME_KEY, theme);
            ConfigurationManager.Save(configFile);
        }

        const string SECTION = "General";
        const string COLOR_THEME_KEY = "ColorTheme";
    }
}
