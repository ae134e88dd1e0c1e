// Stand-in for PlasticGui.WorkspaceWindow.ICheckablePlasticTreeCategory of the host program's GUI
// assembly: a category node whose header text follows the check state of its children.
namespace PlasticGui.WorkspaceWindow
{
    public interface ICheckablePlasticTreeCategory
    {
        string GetHeaderText();
    }
}
