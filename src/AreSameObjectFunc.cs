namespace AppUiFramework
{
    /// <summary>
    /// Tells whether two entries stand for the same object, for example across a refresh that
    /// built new instances.
    /// </summary>
    public delegate bool AreSameObjectFunc<T>(T first, T second);
}
