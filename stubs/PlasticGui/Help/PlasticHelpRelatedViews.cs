// Stand-in for PlasticGui.Help.PlasticHelpRelatedViews of the host program's GUI assembly: the
// help entries related to each view, as the caller registers them.
using System.Collections.Generic;

namespace PlasticGui.Help
{
    public static class PlasticHelpRelatedViews
    {
        public static Dictionary<ViewType, List<HelpEntry>> RelatedHelp { get; } =
            new Dictionary<ViewType, List<HelpEntry>>();

        /// <summary>
        /// The view's entries but the one shown.
        /// </summary>
        public static List<HelpEntry> GetRelatedHelp(ViewType view, HelpEntry help)
        {
            return RelatedHelp.TryGetValue(view, out List<HelpEntry> related) ?
                related.FindAll(entry => entry != help) : new List<HelpEntry>();
        }
    }
}
