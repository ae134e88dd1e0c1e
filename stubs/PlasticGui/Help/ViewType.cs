// Stand-in for PlasticGui.Help.ViewType of the host program's GUI assembly: the view a help
// panel serves.
namespace PlasticGui.Help
{
    public class ViewType
    {
        public static readonly ViewType None = new ViewType("None");

        public ViewType(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
