// Stand-in for PlasticGui.Help.HelpDataFromHelpEntry of the host program's GUI assembly: the help
// data of an entry, with its {parameters} put in and its related entries added as "help:" links.
using System.Collections.Generic;
using System.Text;

namespace PlasticGui.Help
{
    public static class HelpDataFromHelpEntry
    {
        public static HelpData Get(
            HelpEntry entry,
            List<HelpEntry> relatedHelp,
            Dictionary<string, string> parameters,
            HelpMarkupParser.Platform platform)
        {
            if (entry == null || entry == HelpEntry.None)
                return null;

            StringBuilder markup = new StringBuilder(entry.Markup);

            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                    markup.Replace("{" + parameter.Key + "}", parameter.Value);
            }

            if (relatedHelp != null && relatedHelp.Count > 0)
            {
                markup.Append("\n\n[subtitle]Related help[/subtitle]");

                foreach (HelpEntry related in relatedHelp)
                    markup.Append("\n[link=help:" + related.Id + "]" + related.Title + "[/link]");
            }

            return HelpMarkupParser.Parse(markup.ToString(), platform);
        }
    }
}
