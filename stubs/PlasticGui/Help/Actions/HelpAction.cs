// Stand-in for PlasticGui.Help.Actions.HelpAction of the host program's GUI assembly: an action
// of a view that a help text links to ("action:" links), found by name.
namespace PlasticGui.Help.Actions
{
    public class HelpAction
    {
        public HelpAction(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
