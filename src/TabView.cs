/*
 * Builds TabControls from TabItem arrays, appends items to one, and lays out a two-band header
 * above a tab control. In both places that set items, a fresh List<TabItem> is assigned to
 * ItemsSource between BeginInit and EndInit, so the control sees one replacement instead of
 * step-by-step changes.
 */
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Media;

using AppUiFramework.Controls;
using Avalonia;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class TabView
        {
            class Classes
            {
                internal const string NoBorder = "noBorder";
            }

            public static TabControl CreateTabControl(params TabItem[] items)
            {
                TabControl result = new TabControl();

                result.BeginInit();
                result.ItemsSource = new List<TabItem>(items);
                result.EndInit();

                return result;
            }

            public static TabControl CreateTabControlNoBorder(params TabItem[] items)
            {
                TabControl result = CreateTabControl(items);
                result.Classes.Add(Classes.NoBorder);
                return result;
            }

            /// <summary>
            /// Copies the current items into a new list and assigns that list, because a
            /// List&lt;T&gt; raises no change notifications and adding to the old one would not
            /// show. ItemsSource must already be set and hold only TabItems: null makes the foreach
            /// throw, and any other item type fails the cast.
            /// </summary>
            public static void AddTabItems(TabControl tabControl, params TabItem[] items)
            {
                List<TabItem> existingItemsAndNew = new List<TabItem>();
                foreach (TabItem existingItem in tabControl.ItemsSource)
                    existingItemsAndNew.Add(existingItem);

                existingItemsAndNew.AddRange(items); 

                tabControl.BeginInit();
                tabControl.ItemsSource = existingItemsAndNew;
                tabControl.EndInit();
            }

            public static TabItem CreateTabItem(string header)
            {
                TabItem result = new TabItem();
                result.Header = header;
                return result;
            }

            /// <summary>
            /// Returns two stacked 30-pixel bands (60 / 2) in the inspector brush. The inner band
            /// has a 0.5 bottom border in the separator brush and is drawn 30 pixels lower by a
            /// render transform, which moves drawing without changing layout. The tab control is
            /// not added here; it is only shifted up 5 pixels, replacing any render transform it
            /// had.
            /// </summary>
            public static Border CreateHeaderPanel(TabControl tabControl)
            {
                int height = 60;

                Border headerBadge = ControlBuilder.Borders.CreateBorder();
                headerBadge.Background = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.InspectorBrush);
                headerBadge.Height = height / 2;

                Border badgeBorder = ControlBuilder.Borders.CreateBorder();
                badgeBorder.BorderThickness = new Thickness(0, 0, 0, 0.5);
                badgeBorder.Background = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.InspectorBrush);
                badgeBorder.BorderBrush = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.SeparatorBrush);
                badgeBorder.Height = height / 2;
                badgeBorder.RenderTransform = new TranslateTransform(0, height / 2);

                tabControl.RenderTransform = new TranslateTransform(0, -ControlBuilder.Margin.Default);

                headerBadge.Child = badgeBorder;
                return headerBadge;
            }
        }
    }
}
