// Stand-in for PlasticGui.IPlasticTreeNode of the host program's GUI assembly: a node of the
// caller's tree model, with its check state. GetChild lets the meta-pair lookup reach a node's
// siblings.
namespace PlasticGui
{
    public interface IPlasticTreeNode
    {
        IPlasticTreeNode GetParent();

        int GetChildrenCount();

        IPlasticTreeNode GetChild(int index);

        bool? GetIsCheckedValue();

        void SetCheckedValue(bool isChecked);
    }
}
