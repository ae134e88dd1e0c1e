// Stand-in for PlasticGui.Help.NavigationList of the host program's GUI assembly: a browser-like
// history with a current entry, going back and forward.
using System.Collections.Generic;

namespace PlasticGui.Help
{
    public class NavigationList<T>
    {
        public void Clear()
        {
            mHistory.Clear();
            mCurrent = -1;
        }

        /// <summary>
        /// The new entry becomes the current one; the entries ahead of the old one are dropped.
        /// </summary>
        public void AddHistory(T entry)
        {
            mHistory.RemoveRange(mCurrent + 1, mHistory.Count - mCurrent - 1);
            mHistory.Add(entry);
            mCurrent++;
        }

        public T NavigateBack()
        {
            return mHistory[--mCurrent];
        }

        public T NavigateForward()
        {
            return mHistory[++mCurrent];
        }

        public bool CanNavigateBack()
        {
            return mCurrent > 0;
        }

        public bool CanNavigateForward()
        {
            return mCurrent < mHistory.Count - 1;
        }

        public bool CanNavigate()
        {
            return CanNavigateBack() || CanNavigateForward();
        }

        readonly List<T> mHistory = new List<T>();
        int mCurrent = -1;
    }
}
