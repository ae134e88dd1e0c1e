// Stand-in for PlasticGui.IPlasticTree of the host program's GUI assembly: the caller's tree
// model, handed back to its own functions.
namespace PlasticGui
{
    public interface IPlasticTree
    {
    }
}
