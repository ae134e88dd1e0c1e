// Stand-in for PlasticGui.Help.ShowHelp.AutomaticallyCloseHelpPanel of the host program's GUI
// assembly, which closes help panels on its own: here no panel is closed that way, so taking a
// disposed panel off its list does nothing.
namespace PlasticGui.Help.ShowHelp
{
    public static class AutomaticallyCloseHelpPanel
    {
        public static void Remove(IHelpPanel panel)
        {
        }
    }
}
