namespace AppUiFramework.Exceptions
{
    /// <summary>
    /// The protected handler that stands for a caller's handler, and how many registrations still
    /// hold it, so that one handler set on several sources is detached from each.
    /// </summary>
    public abstract class Protection<THandler>
    {
        internal THandler Handler { get; }

        internal int Count { get; set; }

        protected Protection(THandler handler)
        {
            Handler = handler;
        }
    }
}
