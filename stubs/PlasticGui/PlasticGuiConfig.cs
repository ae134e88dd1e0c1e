// Stand-in for PlasticGui.PlasticGuiConfig of the host program's GUI assembly: the GUI config
// file in the user's configuration folder ($XDG_CONFIG_HOME, else ~/.config), with the settings
// of PlasticGuiConfigData kept in its "GuiConfig" section.
using System;
using System.IO;

using Codice.Utils;

namespace PlasticGui
{
    public class PlasticGuiConfig
    {
        public PlasticGuiConfigData Configuration { get; private set; }

        public static string GetConfigFile()
        {
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

            if (string.IsNullOrEmpty(configHome))
                configHome = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");

            return Path.Combine(configHome, "appuiframework", "guiconfig.conf");
        }

        public static PlasticGuiConfig Get()
        {
            string configFile = GetConfigFile();

            if (mInstance != null && mInstance.mConfigFile == configFile)
                return mInstance;

            ConfigurationSection section = ConfigurationManager.GetSection(configFile, SECTION);

            mInstance = new PlasticGuiConfig
            {
                mConfigFile = configFile,
                Configuration = new PlasticGuiConfigData
                {
                    ZoomLevel = section.GetDouble(ZOOM_LEVEL_KEY, 1.0),
                    DisableAllHelp = section.GetBool(DISABLE_ALL_HELP_KEY, false)
                }
            };

            return mInstance;
        }

        public void Save()
        {
            ConfigurationSection section = ConfigurationManager.GetSection(mConfigFile, SECTION);
            section.SetDouble(ZOOM_LEVEL_KEY, Configuration.ZoomLevel);
            section.SetBool(DISABLE_ALL_HELP_KEY, Configuration.DisableAllHelp);
            ConfigurationManager.Save(mConfigFile);
        }

        string mConfigFile;

        static PlasticGuiConfig mInstance;

        const string SECTION = "GuiConfig";
        const string ZOOM_LEVEL_KEY = "ZoomLevel";
        const string DISABLE_ALL_HELP_KEY = "DisableAllHelp";
    }
}
