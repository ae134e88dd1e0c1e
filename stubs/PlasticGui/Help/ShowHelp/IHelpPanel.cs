// Stand-in for PlasticGui.Help.ShowHelp.IHelpPanel of the host program's GUI assembly.
using System.Collections.Generic;

namespace PlasticGui.Help.ShowHelp
{
    public interface IHelpPanel
    {
        void InitForView(ViewType viewType, Dictionary<string, string> parameters);
        void UpdateHelp(HelpEntry entry);
        void Show();
        void Hide();
    }
}
