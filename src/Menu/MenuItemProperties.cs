using Avalonia;
using Avalonia.Controls;

namespace AppUiFramework.Menu
{
    /// <summary>
    /// IconHover: the image a menu item shows instead of its icon while the pointer is over it
    /// (MenuItem.axaml).
    /// </summary>
    public class MenuItemProperties : AvaloniaObject
    {
        public static readonly AttachedProperty<Image> IconHoverProperty =
            AvaloniaProperty.RegisterAttached<MenuItemProperties, MenuItem, Image>("IconHover");

        public static void SetIconHover(MenuItem menuItem, Image image)
        {
            menuItem.SetValue(IconHoverProperty, image);
        }
    }
}
