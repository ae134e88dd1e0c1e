using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    /// <summary>
    /// One showing of a dialog in a DialogHost; Close ends it with its result, once.
    /// </summary>
    public class DialogSession
    {
        internal DialogSession(Action<object> close)
        {
            mClose = close;
        }

        public void Close(object result)
        {
            if (mIsEnded)
                return;

            mIsEnded = true;
            mClose(result);
        }

        readonly Action<object> mClose;
        bool mIsEnded;
    }
}
