/*
 * Builds side bar parts: a TabStrip, its items, a plain button and an image drop-down button, each
 * tagged with the sideBar style class for selectors to match. Dialog items carry dialogSideBar on
 * top of sideBar, so they match both the shared sideBar selectors and any dialogSideBar ones.
 */
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

using AppUiFramework.Controls;

using DropDownButton = AppUiFramework.Controls.DropDownButton;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class SideBar
        {
            class Classes
            {
                internal const string SideBar = "sideBar";
                internal const string DialogSideBar = "dialogSideBar";
            }

            public static TabStrip CreateSideBar()
            {
                TabStrip result = new TabStrip();
                result.Classes.Add(Classes.SideBar);
                return result;
            }

            public static TabStripItem CreateSideBarItem()
            {
                TabStripItem result = new TabStripItem();
                result.Classes.Add(Classes.SideBar);
                return result;
            }

            public static TabStripItem CreateDialogSideBarItem()
            {
                TabStripItem result = new TabStripItem();
                result.Classes.Add(Classes.SideBar);
                result.Classes.Add(Classes.DialogSideBar);
                return result;
            }

            public static Button CreateSideBarButton()
            {
                Button result = new Button();
                result.Classes.Add(Classes.SideBar);
                return result;
            }

            /// <summary>
            /// The image goes through Buttons.CreateButtonImage, so it is 18 pixels and masked with
            /// the button brush. Background and border are cleared as local values, which take
            /// precedence over theme style setters.
            /// </summary>
            public static DropDownButton CreateSideBarDropDownButton(
                IImage image,
                ContextMenu dropDownMenu)
            {
                DropDownButton result = new DropDownButton();
                result.Content = ControlBuilder.Buttons.CreateButtonImage(image);
                result.Background = Brushes.Transparent;
                result.BorderThickness = new Avalonia.Thickness(0);
                result.ContextMenu = dropDownMenu;
                result.Classes.Add(Classes.SideBar);
                return result;
            }
        }
    }
}
