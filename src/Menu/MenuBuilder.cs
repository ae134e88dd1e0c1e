/*
 * Static factory helpers that create context menus, flyouts and menu items with shared defaults.
 * Menus and flyouts open below the target, aligned to its left edge, and take their items as a
 * list; the params overloads copy their arguments into a list and delegate to the list overloads.
 * Item builders set the header, an optional icon, a tag or a style class. The check and
 * color-picker builders construct the wrapper classes and fill in the header and the callback.
 */
using System;
using System.Collections.Generic;

using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Controls;

using AppUiFramework.Theme;

namespace AppUiFramework.Menu
{
    public static class MenuBuilder
    {
        /// <summary>
        /// Style class names added to menu items: the check and color-picker wrappers use
        /// CheckBoxMenuItem, and the image-name builder uses SelectableWithIconMenuItem.
        /// </summary>
        public class Classes
        {
            public const string CheckBoxMenuItem = "checkBoxMenuItem";
            public const string SelectableWithIconMenuItem = "selectableWithIconMenuItem";
        }

        public static ContextMenu BuildMenu(params Avalonia.Controls.Control[] menuItems)
        {
            List<Avalonia.Controls.Control> controls = new List<Avalonia.Controls.Control>();

            foreach (Avalonia.Controls.Control control in menuItems)
                controls.Add(control);

            return BuildMenu(controls);
        }

        public static MenuFlyout BuildMenuFlyout(params Avalonia.Controls.Control[] menuItems)
        {
            List<Avalonia.Controls.Control> controls = new List<Avalonia.Controls.Control>();

            foreach (Avalonia.Controls.Control control in menuItems)
                controls.Add(control);

            return BuildMenuFlyout(controls);
        }

        public static ContextMenu BuildMenu(List<Avalonia.Controls.Control> menuItems)
        {
            ContextMenu result = new ContextMenu();

            result.Placement = Avalonia.Controls.PlacementMode.BottomEdgeAlignedLeft;
            // The list object itself becomes the ItemsSource, so the caller and the menu hold the
            // same list.
            result.ItemsSource = menuItems;

            return result;
        }

        public static MenuFlyout BuildMenuFlyout(List<Avalonia.Controls.Control> menuItems)
        {
            MenuFlyout result = new MenuFlyout();

            result.Placement = Avalonia.Controls.PlacementMode.BottomEdgeAlignedLeft;
            result.ItemsSource = menuItems;

            return result;
        }

        /// <summary>
        /// Builds a labeled item with a themed icon. It also builds a second image of the same name
        /// drawn with the highlight brush and stores it through MenuItemProperties as the hover
        /// icon.
        /// </summary>
        public static MenuItem BuildMenuItem(string text, PlasticImages.Name imageName)
        {
            MenuItem result = new MenuItem();

            TextBlock label = ControlBuilder.TextBlocks.CreateTextBlock(text);
            label.VerticalAlignment = VerticalAlignment.Center;

            result.Header = label;

            result.Icon = ControlBuilder.Images.CreateMenuImage(
                PlasticImages.GetImage(imageName));

            result.Classes.Add(Classes.SelectableWithIconMenuItem);

            MenuItemProperties.SetIconHover(
                result,
                ControlBuilder.Images.CreateMenuImage(
                    PlasticImages.GetImage(
                        imageName, ThemeBrushes.Name.TextHighlightAltBrush)));

            return result;
        }

        /// <summary>
        /// Unlike the image-name overload, this adds no style class and no hover icon; the caller's
        /// Image is used as the icon directly.
        /// </summary>
        public static MenuItem BuildMenuItem(string text, Image image)
        {
            MenuItem result = new MenuItem();

            TextBlock label = ControlBuilder.TextBlocks.CreateTextBlock(text);
            label.VerticalAlignment = VerticalAlignment.Center;

            result.Header = label;
            result.Icon = image;

            return result;
        }

        /// <summary>
        /// The header is stored as given, so it may be a string or any control.
        /// </summary>
        public static MenuItem BuildMenuItem(
            object header)
        {
            MenuItem result = new MenuItem();
            result.Header = header;
            return result;
        }

        public static MenuItem BuildMenuItem(
            object header,
            object tag)
        {
            MenuItem result = BuildMenuItem(header);
            result.Tag = tag;
            return result;
        }

        /// <summary>
        /// Returns the wrapper; the Avalonia control to put in a menu is its MenuItem property.
        /// </summary>
        public static CheckMenuItem BuildCheckMenuItem(string text)
        {
            CheckMenuItem result = new CheckMenuItem();
            result.Header = text;
            return result;
        }

        public static ColorPickerCheckMenuItem BuildColorPickerCheckMenuItem(
            string text, 
            Action<Color> onColorChangedAction)
        {
            ColorPickerCheckMenuItem result = new ColorPickerCheckMenuItem();
            result.Header = text;
            result.OnColorChangedAction = onColorChangedAction;
            return result;
        }
    }
}
