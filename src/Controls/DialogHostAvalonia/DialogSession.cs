using System;

namespace AppUiFramework.Controls.DialogHostAvalonia
{
    /// <summary>
    /// One showing of a dialog in a DialogHost; Close ends it with its result, once.
    /// </summary>
    public class DialogSession
    {
        public bool IsEnded { get; private set; }

        internal DialogSession(Action<object> close)
        {
            mClose = close;
        }

        public void Close(object result)
        {
            if (IsEnded)
                return;

            IsEnded = true;
            mClose(result);
        }

        readonly Action<object> mClose;
    }
}
