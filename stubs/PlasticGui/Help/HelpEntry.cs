// Stand-in for PlasticGui.Help.HelpEntry of the host program's GUI assembly: a help text of the
// caller's, in help markup (HelpMarkupParser). Entries are found by id for "help:" links.
using System.Collections.Generic;

namespace PlasticGui.Help
{
    public class HelpEntry
    {
        public static readonly HelpEntry None = new HelpEntry();

        public string Id { get; }
        public string Title { get; }
        public string Markup { get; }

        public HelpEntry(string id, string title, string markup)
        {
            Id = id;
            Title = title;
            Markup = markup;

            lock (mEntries)
                mEntries[id] = this;
        }

        HelpEntry()
        {
            Id = Title = Markup = string.Empty;
        }

        public static HelpEntry Find(string id)
        {
            lock (mEntries)
                return mEntries.TryGetValue(id, out HelpEntry result) ? result : null;
        }

        static readonly Dictionary<string, HelpEntry> mEntries = new Dictionary<string, HelpEntry>();
    }
}
