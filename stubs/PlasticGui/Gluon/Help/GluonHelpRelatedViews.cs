// Stand-in for PlasticGui.Gluon.Help.GluonHelpRelatedViews of the host program's GUI assembly:
// the help entries related to each view of the second client, as the caller registers them.
using System.Collections.Generic;

using PlasticGui.Help;

namespace PlasticGui.Gluon.Help
{
    public static class GluonHelpRelatedViews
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
