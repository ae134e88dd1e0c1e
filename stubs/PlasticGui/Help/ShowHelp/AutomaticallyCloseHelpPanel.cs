// Stand-in for PlasticGui.Help.ShowHelp.AutomaticallyCloseHelpPanel of the host program's GUI
// assembly: the help panels to close on their own; a disposed panel leaves it.
using System.Collections.Generic;

namespace PlasticGui.Help.ShowHelp
{
    public static class AutomaticallyCloseHelpPanel
    {
        public static void Remove(IHelpPanel panel)
        {
            lock (mPanels)
                mPanels.Remove(panel);
        }

        static readonly HashSet<IHelpPanel> mPanels = new HashSet<IHelpPanel>();
    }
}
