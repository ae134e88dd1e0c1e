// Stand-in for PlasticGui.Help.Actions.HelpLinkClicked of the host program's GUI assembly: a help
// link runs the view's action ("action:name"), shows another entry ("help:id") or opens a URL.
using System;
using System.Collections.Generic;
using System.Linq;

using Codice.Utils;
using PlasticGui.Help.ShowHelp;

namespace PlasticGui.Help.Actions
{
    public static class HelpLinkClicked
    {
        public static Dictionary<HelpAction, Action> GetViewActions(
            Dictionary<ViewType, Dictionary<HelpAction, Action>> actions, ViewType viewType)
        {
            return actions.TryGetValue(viewType, out Dictionary<HelpAction, Action> result) ?
                result : new Dictionary<HelpAction, Action>();
        }

        public static void Process(string link, Dictionary<HelpAction, Action> viewActions, IHelpPanel panel)
        {
            if (link.StartsWith(ACTION_PREFIX))
            {
                string name = link.Substring(ACTION_PREFIX.Length);
                viewActions.FirstOrDefault(viewAction => viewAction.Key.Name == name).Value?.Invoke();
                return;
            }

            if (link.StartsWith(HELP_PREFIX))
            {
                HelpEntry entry = HelpEntry.Find(link.Substring(HELP_PREFIX.Length));
                if (entry != null)
                    panel.UpdateHelp(entry);
                return;
            }

            OpenBrowser.TryOpen(link);
        }

        const string ACTION_PREFIX = "action:";
        const string HELP_PREFIX = "help:";
    }
}
