// Stand-in for PlasticGui.WorkspaceWindow.BuildMetaPairFinderFunction of the host program's GUI
// assembly: finds the companion of an entry, "name.meta" for "name" and "name" for "name.meta",
// among the entries beside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlasticGui.WorkspaceWindow
{
    public static class BuildMetaPairFinderFunction
    {
        public static Func<IEnumerable<T>, T, T> ForTable<T>(Func<T, string> getName) where T : class
        {
            return (entries, entry) =>
            {
                string pairName = GetPairName(getName(entry));
                return entries.FirstOrDefault(candidate => getName(candidate) == pairName);
            };
        }

        public static Func<IPlasticTreeNode, IPlasticTreeNode> ForTree(Func<IPlasticTreeNode, string> getName)
        {
            return node =>
            {
                IPlasticTreeNode parent = node.GetParent();
                if (parent == null)
                    return null;

                string pairName = GetPairName(getName(node));

                for (int i = 0; i < parent.GetChildrenCount(); i++)
                {
                    IPlasticTreeNode sibling = parent.GetChild(i);
                    if (getName(sibling) == pairName)
                        return sibling;
                }

                return null;
            };
        }

        static string GetPairName(string name)
        {
            return name.EndsWith(META_EXTENSION) ?
                name.Substring(0, name.Length - META_EXTENSION.Length) :
                name + META_EXTENSION;
        }

        const string META_EXTENSION = ".meta";
    }
}
