namespace AppUiFramework
{
    /// <summary>
    /// The order in which DockPanelExtensions.AddChildren docks the edge children; the ones docked
    /// first take the whole length of their edge.
    /// </summary>
    public enum DockPanelChildrenOrder
    {
        TopBottomLeftRight
    }
}
