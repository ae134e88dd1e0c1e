// Stand-in for PlasticGui.PlasticGuiConfigData of the host program's GUI assembly: the GUI
// settings that PlasticGuiConfig reads and saves.
namespace PlasticGui
{
    public class PlasticGuiConfigData
    {
        public double ZoomLevel { get; set; }

        public bool DisableAllHelp { get; set; }
    }
}
