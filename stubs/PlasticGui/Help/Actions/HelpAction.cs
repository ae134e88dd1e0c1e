// Stand-in for PlasticGui.Help.Actions.HelpAction of the host program's GUI assembly: an action
// of a view that a help text links to ("action:" links), equal by name.
namespace PlasticGui.Help.Actions
{
    public record HelpAction(string Name);
}
