/*
 * Headless tests of the framework's own controls: avatars, badges, transient tooltips, width
 * calculation, colour picker, expander group, filter button, link label, radio group, wrap panel
 * separators, themed templates, combo boxes and drop-down controls. Each test builds a control and
 * checks its properties, a rendered pixel or its visual tree. Controls that need layout, input or
 * timers are hosted through ControlBuilderTests.Show and clicked through
 * ControlBuilderTests.Click. The nested Listener records the colour the picker reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.VisualTree;
using Xunit;

using AppUiFramework.Controls;
using AppUiFramework.Controls.RichTextBox;
using AppUiFramework.Theme;

namespace AppUiFramework.Tests.Controls
{
    public class ControlsTests
    {
        [AvaloniaFact]
        public void AvatarShowsTheInitialOnTheUsersColourAndTheAdminBadge()
        {
            AvatarImage avatar = new AvatarImage { UserName = "ab", Width = 40, Height = 40 };
            // The same pixel is sampled before and after IsAdmin is set. It changes from the
            // avatar's own colour to the primary icon colour, which places the admin badge over
            // that point.
            Color plainCorner = Rendering.GetPixel(avatar, 40, 29, 34);

            avatar.IsAdmin = true;
            Color adminCorner = Rendering.GetPixel(avatar, 40, 29, 34);

            // For the user name "ab" the avatar is expected to use Avatar5Brush.
            Assert.Same(ThemeBrushes.GetBrush(ThemeBrushes.Name.Avatar5Brush), avatar.Background);
            Assert.Equal(ThemeBrushes.GetBrushColor(ThemeBrushes.Name.Avatar5Brush), plainCorner);
            Assert.Equal(ThemeBrushes.GetBrushColor(ThemeBrushes.Name.IconPrimaryBrush), adminCorner);
        }

        [AvaloniaFact]
        public void AvatarKeepsItsCustomTooltipWhenTheUserChanges()
        {
            // With ShowTooltip on and no custom text, the tooltip is the user name.
            AvatarImage avatar = new AvatarImage { UserName = "ann", ShowTooltip = true };

            Assert.Equal("ann", ToolTip.GetTip(avatar));

            // The custom tooltip is set before the user changes. The test expects it to survive
            // the change to "bob" and not be replaced by the new name.
            avatar.Tooltip = "Ann, the reviewer";
            avatar.UserName = "bob";

            Assert.Equal("Ann, the reviewer", ToolTip.GetTip(avatar));
        }

        [AvaloniaFact]
        public void AvatarGroupShowsOneAvatarPerUser()
        {
            AvatarGroup group = new AvatarGroup();
            // One AvatarImage per name, in the given order, and a default tooltip that joins the
            // names with ", ".
            group.SetAvatars(new List<string> { "ann", "bob" });

            Assert.Equal(new[] { "ann", "bob" }, group.Children.Cast<AvatarImage>().Select(a => a.UserName));
            Assert.Equal("ann, bob", ToolTip.GetTip(group));

            // The custom tooltip is set before the second SetAvatars. That call replaces the
            // children, leaving one, yet the custom text must stay.
            group.CustomTooltip = "Reviewers";
            group.SetAvatars(new List<string> { "carl" });

            Assert.Single(group.Children);
            Assert.Equal("Reviewers", ToolTip.GetTip(group));
        }

        [AvaloniaFact]
        public void BadgeIsTintedFromItsColourAndShownWithText()
        {
            BadgePanel badge = new BadgePanel { Color = Colors.Green };

            // With no text the badge is hidden.
            Assert.False(badge.IsVisible);

            badge.Text = "new";

            Assert.True(badge.IsVisible);
            // Colors.Green is (0, 128, 0). The badge keeps those channels and only lowers the
            // alpha: 25 (about 10%) for the fill and 128 (about 50%) for the border.
            Assert.Equal(Color.FromArgb(25, 0, 128, 0), ((ISolidColorBrush)badge.Background).Color);
            Assert.Equal(Color.FromArgb(128, 0, 128, 0), ((ISolidColorBrush)badge.BorderBrush).Color);
        }

        [AvaloniaFact]
        public async Task TransientTooltipStaysOpenForItsWholeTime()
        {
            Button button = new Button { Content = "Copy" };
            ControlBuilderTests.Show(button);
            // The popup is open for 1000 ms.
            ButtonTransientTooltip tooltip = new ButtonTransientTooltip(button) { TransientTime = TimeSpan.FromMilliseconds(1000) };
            tooltip.Popup.Child = new TextBlock { Text = "Copied" };

            // The click comes 500 ms after the tooltip is created. The popup is still open 700 ms
            // after the click and closed 1400 ms after it. This proves the 1000 ms run from the
            // click: had they run from construction, the popup would already be closed at the
            // first check.
            await Task.Delay(500);
            button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            await Task.Delay(700);

            Assert.True(tooltip.Popup.IsOpen);

            await Task.Delay(700);

            Assert.False(tooltip.Popup.IsOpen);
        }

        [AvaloniaFact]
        public void ButtonWidthIsItsTextPlusThePadding()
        {
            Button button = new Button { Content = "Accept" };

            // A button's width should be its text width in the default font plus 24 of padding.
            // The comparison is rounded to 3 decimal places.
            Assert.Equal(
                CalculateControlWidth.ForTextWithDefaultFont("Accept") + 24,
                CalculateControlWidth.ForButtonWithPadding(button), 3);
        }

        [AvaloniaFact]
        public void ColorPickerButtonOpensOnTheThemeColourAndReportsOpaqueColours()
        {
            Listener listener = new Listener();
            ColorPickerButton button = new ColorPickerButton(listener);
            ControlBuilderTests.Show(button);

            // The first click opens the picker on the ButtonControlBrush colour.
            ControlBuilderTests.Click(button);

            Assert.Equal(ThemeBrushes.GetBrushColor(ThemeBrushes.Name.ButtonControlBrush), button.Color);

            // A colour with alpha 40 is set on the inner ColorView. The listener receives the same
            // channels with alpha 255, and the button's background follows that opaque colour.
            button.FindLogicalDescendantOfType<ColorView>().Color = Color.FromArgb(40, 10, 20, 30);

            Assert.Equal(Color.FromArgb(255, 10, 20, 30), listener.Color);
            Assert.Equal(listener.Color, ((ISolidColorBrush)button.Background).Color);
        }

        [AvaloniaFact]
        public void ExpandedGroupRowTakesTheSpaceLeft()
        {
            ExpanderGroup group = new ExpanderGroup { Width = 300, Height = 200 };
            group.Add(new TextBlock { Text = "One" }, new TextBlock { Text = "1" });
            group.Add(new TextBlock { Text = "Two" }, new TextBlock { Text = "2" });

            // Expand(0) is called before Show. The expanded first row then gets a star height, and
            // both expanders must together fill the group's 200 of height.
            group.Expand(0);
            ControlBuilderTests.Show(group);

            Assert.Equal(GridLength.Star, group.RowDefinitions[0].Height);
            Assert.All(group.Expanders, expander => Assert.Equal(300, expander.Bounds.Width));
            Assert.Equal(200, group.Expanders[0].Bounds.Height + group.Expanders[1].Bounds.Height);
            // The second expander has only a 1-pixel top border, a divider from the row above.
            Assert.Equal(new Thickness(0, 1, 0, 0), group.Expanders[1].BorderThickness);
            // The group has two rows, so index 2 is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => group.Expand(2));
        }

        [AvaloniaFact]
        public void FilterButtonOffersToClearItsFilter()
        {
            FilterButton button = new FilterButton { Title = "Author", AllowClearFilter = true };
            ControlBuilderTests.Show(button);
            int clears = 0;
            button.ClearFilterClick += (sender, e) => clears++;

            // A non-empty FilterText brings up the clear button. Raising its Click fires
            // ClearFilterClick exactly once.
            button.FilterText = "ann";

            Assert.True(button.ClearFilterButtonForTesting.IsVisible);

            button.ClearFilterButtonForTesting.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal(1, clears);

            // A button with no Title must accept both text and null without throwing.
            FilterButton untitled = new FilterButton();

            Assert.Null(Record.Exception(() => untitled.FilterText = "ann"));
            Assert.Null(Record.Exception(() => untitled.FilterText = null));
        }

        [AvaloniaFact]
        public void LinkOfAMultiLinkLabelRunsItsAction()
        {
            int runs = 0;
            // "{0}" in the format becomes a link button showing "settings". The list of actions
            // lines up with the list of link texts.
            MultiLinkLabel label = new MultiLinkLabel(
                "Open {0} now", new List<string> { "settings" }, new List<Action> { () => runs++ });

            Button link = Assert.Single(label.Buttons);
            link.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            Assert.Equal("settings", link.Content);
            // The text blocks around the link are trimmed and empty ones dropped, leaving "Open"
            // and "now".
            Assert.Equal(new[] { "Open", "now" }, label.TextBlocks.Select(t => t.Text.Trim()).Where(t => t.Length > 0));
            Assert.Equal(1, runs);
        }

        [AvaloniaFact]
        public void RadioButtonGroupChecksByText()
        {
            RadioButtonGroup group = ControlBuilder.Buttons.CreateRadioButtonGroup("size", new List<string> { "Small", "Large" });

            // The radio button is picked by its text. "Large" is second in the list, hence index
            // 1.
            group.CheckRadioButton("Large");

            Assert.Equal(1, group.GetCheckedRadioButtonIndex());
            Assert.Equal("Large", group.GetCheckedRadioButtonText());
        }

        [AvaloniaFact]
        public void SeparatorAtTheStartOfARowIsHidden()
        {
            // At 200 wide, the 80 + 10 + 20 = 110 of children fit on one row and the separator is
            // fully visible.
            WrapPanelWithSeparators panel = new WrapPanelWithSeparators { Width = 200 };
            Border first = new Border { Width = 80, Height = 10 };
            Border separator = new Border { Width = 10, Height = 10 };
            Border second = new Border { Width = 20, Height = 10 };
            WrapPanelWithSeparators.SetIsSeparator(separator, true);
            panel.Children.AddRange(new Control[] { first, separator, second });

            ControlBuilderTests.Show(panel);

            Assert.Equal(1, separator.Opacity);

            // At 85 wide, 80 + 10 no longer fits, so the separator would start the second row. The
            // test expects it hidden through Opacity 0 and the next item at X 0.
            panel.Width = 85;
            panel.UpdateLayout();

            Assert.Equal(0, separator.Opacity);
            Assert.Equal(0, second.Bounds.X);
        }

        [AvaloniaFact]
        public void ThemedControlsGetTheirTemplates()
        {
            RichTextBox richTextBox = ControlBuilder.RichTextBoxes.CreateTextBoxMultiline();
            ProgressBar ring = ControlBuilder.ProgressBars.CreateSmallProgressRing();
            TabControl tabs = new TabControl { Items = { new TabItem { Header = "One" } } };
            TabControlItems.SetHorizontalAlignment(tabs, HorizontalAlignment.Left);
            ScrollLessFlyoutPresenter presenter = new ScrollLessFlyoutPresenter { Content = "content" };

            // All four controls are shown together so their templates are applied. The test then
            // checks the text area has a visual parent, the ring's arc has a stroke of 2, the
            // tabs' alignment reaches their ItemsPresenter, and the presenter has a
            // ContentPresenter but no ScrollViewer.
            ControlBuilderTests.Show(new StackPanel { Children = { richTextBox, ring, tabs, presenter } });

            Assert.NotNull(richTextBox.TextArea.GetVisualParent());
            Assert.Equal(2, ring.GetVisualDescendants().OfType<Arc>().Single().StrokeThickness);
            Assert.Equal(HorizontalAlignment.Left, tabs.GetVisualDescendants().OfType<ItemsPresenter>().First().HorizontalAlignment);
            Assert.Empty(presenter.GetVisualDescendants().OfType<ScrollViewer>());
            Assert.NotEmpty(presenter.GetVisualDescendants().OfType<ContentPresenter>());
        }

        [AvaloniaFact]
        public void ComboBoxOpensAndClosesOnAClick()
        {
            ComboBox comboBox = ControlBuilder.ComboBoxes.CreateComboBox();
            ControlBuilderTests.Show(comboBox);

            // The same click toggles the drop-down, open and then closed.
            ControlBuilderTests.Click(comboBox);
            Assert.True(comboBox.IsDropDownOpen);

            ControlBuilderTests.Click(comboBox);
            Assert.False(comboBox.IsDropDownOpen);
        }

        [AvaloniaFact]
        public void ComboBoxOnceOpenedShowsTheAddedItemsSortedAndSelected()
        {
            ComboBox comboBox = ControlBuilder.ComboBoxes.CreateComboBox();
            comboBox.ItemsSource = new List<string> { "beta", "gamma" };
            ControlBuilderTests.Show(comboBox);
            // The drop-down is opened and laid out so the item containers exist.
            // GetRealizedContainers lists only realized containers.
            comboBox.IsDropDownOpen = true;
            comboBox.UpdateLayout();
            // "gamma" is selected first, so the last assert shows the added "kiwi" taking the
            // selection.
            comboBox.SelectedIndex = 1;

            UpdateComboBox.AddSortedAndSelect(comboBox, "alpha");
            UpdateComboBox.SelectAddingIfNotExist(comboBox, "kiwi");
            comboBox.UpdateLayout();

            // "alpha" is inserted in sorted position ahead of "beta". "kiwi" is absent, so it is
            // added and ends up last.
            Assert.Equal(new[] { "alpha", "beta", "gamma", "kiwi" }, comboBox.GetRealizedContainers().Cast<ComboBoxItem>().Select(i => i.Content));
            Assert.Equal("kiwi", comboBox.SelectedItem);
            comboBox.IsDropDownOpen = false;
        }

        [AvaloniaFact]
        public void DropDownControlsOpenTheirMenuAndReportTheChoice()
        {
            ContextMenu buttonMenu = new ContextMenu { Items = { new MenuItem { Header = "Rename" } } };
            Button button = ControlBuilder.Buttons.CreateDropDownButton("More", buttonMenu);
            MenuItem second = new MenuItem { Header = "second" };
            DropDownTextBox textBox = ControlBuilder.TextBoxes.CreateDropDownTextBox(
                string.Empty, new ContextMenu { Items = { new MenuItem { Header = "first" }, second } });
            ButtonGroup group = ControlBuilder.ButtonGroups.CreateButtonGroup();
            group.ItemsSource = new[] { "List", "Tree" };
            int changes = 0;
            // Both selection handlers are attached through the catcher and count into the same
            // counter. One change from the text box's menu plus one from the button group gives
            // the expected 2.
            AppUiFramework.Exceptions.EventExceptionsCatcher catcher = new AppUiFramework.Exceptions.EventExceptionsCatcher();
            catcher.SetSelectedIndexChangedEvent(textBox, (sender, e) => changes++);
            catcher.SetSelectedSegmentChangedEvent(group, (sender, e) => changes++);
            Window window = ControlBuilderTests.Show(new StackPanel { Children = { button, textBox, group } });

            ControlBuilderTests.Click(button);

            Assert.True(buttonMenu.IsOpen);

            buttonMenu.Close();
            // The text box is focused and sent Down before the menu item's Click is raised. The
            // chosen header "second" becomes the box's text.
            textBox.Focus();
            window.KeyPress(Key.Down, RawInputModifiers.None);
            second.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
            group.SelectedIndex = 1;

            Assert.Equal("second", textBox.Text);
            Assert.Equal(2, changes);
        }

        /// <summary>
        /// Keeps the last colour the picker reported, so the test can compare it with the button's
        /// background.
        /// </summary>
        class Listener : ColorPickerButton.IColorChangedListener
        {
            internal Color Color;

            void ColorPickerButton.IColorChangedListener.OnColorChanged(Color color)
            {
                Color = color;
            }
        }
    }
}
