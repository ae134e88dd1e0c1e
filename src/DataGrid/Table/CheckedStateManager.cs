/*
 * Tracks checked items as a set, so each item counts once. Callers toggle membership with Update
 * and read back a count, a membership test or a snapshot list.
 */
using System.Collections.Generic;

namespace AppUiFramework.DataGrid.Table
{
    public class CheckedStateManager<T> where T : class
    {
        public bool HasCheckedItems()
        {
            return mCheckedItems.Count > 0;
        }

        public int GetCheckedItemsCount()
        {
            return mCheckedItems.Count;
        }

        public bool GetCheckedValue(T node)
        {
            return mCheckedItems.Contains(node);
        }

        public List<T> GetCheckedItems()
        {
            // Returns a copy, so callers can change the list without touching the tracked set.
            return new List<T>(mCheckedItems);
        }

        public void Update(
            T node,
            bool checkedValue)
        {
            if (!checkedValue)
            {
                if (mCheckedItems.Contains(node))
                    mCheckedItems.Remove(node);

                return;
            }

            if (!mCheckedItems.Contains(node))
                mCheckedItems.Add(node);
        }

        private readonly HashSet<T> mCheckedItems = new();
    }
}
