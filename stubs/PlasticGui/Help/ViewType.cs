// Stand-in for PlasticGui.Help.ViewType of the host program's GUI assembly: the view a help
// panel serves, equal by name.
namespace PlasticGui.Help
{
    public record ViewType(string Name)
    {
        public static readonly ViewType None = new ViewType("None");
    }
}
