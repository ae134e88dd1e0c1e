/*
 * Builds a dialog window that cannot be resized and fits its height to its content, which is a
 * DockPanel laid out once in the constructor. The public methods then fill the header, components,
 * learn-more and buttons areas, in any order. DontAskMeAgain stays null until AddDontAskMeAgain is
 * called.
 */
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;

namespace AppUiFramework
{
    /// <summary>
    /// The base of the library's dialogs: a title and explanation on top, the components in the
    /// middle, then the learn-more area, and at the bottom the button row, right-aligned (positive,
    /// negative, neutral), with the don't-ask-again box or a left panel on its left.
    /// </summary>
    public class PlasticDialog : Window
    {
        public CheckBox DontAskMeAgain { get; private set; }

        public PlasticDialog()
        {
            SizeToContent = SizeToContent.Height;
            CanResize = false;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            mHeaderPanel = new StackPanel();
            mLearnMorePanel = new ContentControl { Margin = new Thickness(0, 10, 0, 0) };
            mButtonsArea = new DockPanel { Margin = new Thickness(0, 20, 0, 0) };
            mComponentsPanel = new DockPanel();

            DockPanel root = new DockPanel { Margin = new Thickness(20) };
            // The buttons area is docked to the bottom before the learn-more panel, so it is the
            // lowest and learn-more sits just above it; the components panel fills what is left.
            root.AddChildren(
                new Control[] { mHeaderPanel }, null, mComponentsPanel, null,
                new Control[] { mButtonsArea, mLearnMorePanel }, DockPanelChildrenOrder.TopBottomLeftRight);

            Content = root;
        }

        public void SetTitle(string title)
        {
            // Inserting at index zero keeps the title above an explanation added earlier.
            mHeaderPanel.Children.Insert(0, ControlBuilder.TextBlocks.CreateTitle(title));
        }

        public void SetExplanation(string explanation)
        {
            TextBlock textBlock = ControlBuilder.TextBlocks.CreateDescriptionTextBlock(explanation);
            // Wrapping makes a long explanation grow the dialog's height, which SizeToContent
            // follows, instead of cutting it off.
            textBlock.TextWrapping = Avalonia.Media.TextWrapping.Wrap;
            textBlock.Margin = new Thickness(0, 0, 0, 15);
            mHeaderPanel.Children.Add(textBlock);
        }

        public void AddComponents(params Control[] components)
        {
            EntriesPacker.SetComponentLayoutForDialog(false, components);
            mComponentsPanel.Children.AddRange(components);
        }

        public void AddButtons(Button positive, Button neutral, Button negative)
        {
            // Null buttons are dropped and the rest are handed over in the order positive,
            // negative, neutral.
            Button[] buttons = new[] { positive, negative, neutral }.Where(b => b != null).ToArray();
            Panel buttonsPanel = EntriesPacker.CreateRightAlignedButtonsPanel(buttons);
            DockPanel.SetDock(buttonsPanel, Dock.Right);
            mButtonsArea.Children.Add(buttonsPanel);
        }

        public void AddLeftPanelInButtonsArea(Control panel)
        {
            // Centred vertically against the button row beside it.
            panel.VerticalAlignment = VerticalAlignment.Center;
            DockPanel.SetDock(panel, Dock.Left);
            mButtonsArea.Children.Add(panel);
        }

        public void AddLearnMore(Control learnMore)
        {
            mLearnMorePanel.Content = learnMore;
        }

        public void AddDontAskMeAgain(string text, Control content)
        {
            DontAskMeAgain = ControlBuilder.Checkboxes.CreateCheckBox(text);

            // A given content replaces the text as the check box's label.
            if (content != null)
                DontAskMeAgain.Content = content;

            AddLeftPanelInButtonsArea(DontAskMeAgain);
        }

        readonly StackPanel mHeaderPanel;
        readonly DockPanel mComponentsPanel;
        readonly ContentControl mLearnMorePanel;
        readonly DockPanel mButtonsArea;
    }
}
