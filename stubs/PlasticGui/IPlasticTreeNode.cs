// Stand-in for PlasticGui.IPlasticTreeNode of the host program's GUI assembly: a node of the
// caller's tree model, with its check state.
namespace PlasticGui
{
    public interface IPlasticTreeNode
    {
        IPlasticTreeNode GetParent();

        int GetChildrenCount();

        bool? GetIsCheckedValue();

        void SetCheckedValue(bool isChecked);
    }
}
