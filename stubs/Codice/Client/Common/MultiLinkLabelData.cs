// Stand-in for Codice.Client.Common.MultiLinkLabelData of the host program's client assembly: a
// text with "{0}".."{9}" placeholders, the names of its links and, for each, a URL or an Action.
using System;
using System.Collections.Generic;

namespace Codice.Client.Common
{
    public class MultiLinkLabelData
    {
        public string Text { get; }
        public List<string> LinkNames { get; }
        public List<object> LinkActions { get; }

        public MultiLinkLabelData(string text, List<string> linkNames, List<string> urls)
            : this(text, linkNames, urls.ConvertAll(url => (object)url))
        {
        }

        public MultiLinkLabelData(string text, List<string> linkNames, List<Action> actions)
            : this(text, linkNames, actions.ConvertAll(action => (object)action))
        {
        }

        public MultiLinkLabelData(string text, string linkName, string url)
            : this(text, new List<string> { linkName }, new List<object> { url })
        {
        }

        MultiLinkLabelData(string text, List<string> linkNames, List<object> linkActions)
        {
            Text = text;
            LinkNames = linkNames;
            LinkActions = linkActions;
        }
    }
}
