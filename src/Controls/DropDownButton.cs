using Avalonia.Controls;

namespace AppUiFramework.Controls
{
    /// <summary>
    /// A button that opens its drop-down menu below itself when clicked: the menu of its
    /// IDropDownMenu, else its ContextMenu.
    /// </summary>
    public class DropDownButton : Button
    {
        public interface IDropDownMenu
        {
            ContextMenu GetMenu();
        }

        public DropDownButton()
        {
        }

        public DropDownButton(IDropDownMenu menu)
        {
            mMenu = menu;
        }

        protected override void OnClick()
        {
            base.OnClick();

            ContextMenu menu = mMenu != null ? mMenu.GetMenu() : ContextMenu;
            if (menu == null)
                return;

            menu.Placement = PlacementMode.BottomEdgeAlignedLeft;
            menu.Open(this);
        }

        readonly IDropDownMenu mMenu;
    }
}
