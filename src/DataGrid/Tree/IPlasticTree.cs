using System.Collections.Generic;

using PlasticGui;

namespace AppUiFramework.DataGrid.Tree
{
    // Left "template param" T for generic, but we don't need it until we cast over IPlasticTreeNode in analogous additional iPlasticTreeNode
    public interface IPlasticTree<T>
    {
        /// <summary>
        /// Fills this tree from the given model, then reselects the listed nodes under the filter.
        /// </summary>
        void FillItemsAndSelectRows(IPlasticTree treeModel, List<IPlasticTreeNode> itemsToSelect, Filter currentFilter);
    }
}
