// Stand-in for PlasticGui.WorkspaceWindow.IPlasticTable of the host program's GUI assembly.
using System.Collections.Generic;

namespace PlasticGui.WorkspaceWindow
{
    public interface IPlasticTable<T>
    {
        void FillEntriesAndSelectRows(IList<T> entries, List<T> entriesToSelect, string currentFilter);
    }
}
