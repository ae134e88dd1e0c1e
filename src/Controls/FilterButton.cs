/*
 * Provides a button that shows a filter title, the current filter text, and either a dropdown
 * chevron or a small clear button, all in a DockPanel built once in the constructor. Four styled
 * properties drive the view. OnPropertyChanged copies Title and FilterText into their text blocks
 * and chooses whether the chevron or the clear button is visible from FilterText and
 * AllowClearFilter. It also keeps a ":" at the end of the title only while filter text is present.
 * Clicking the clear button empties FilterText and raises the bubbling ClearFilterClick event. The
 * title brightens while the pointer is over the button.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;

namespace AppUiFramework.Controls
{
    public class FilterButton : Button
    {
        public static readonly StyledProperty<string> TitleProperty = AvaloniaProperty.Register<FilterButton, string>(
            nameof(Title),
            defaultValue: null,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public static readonly StyledProperty<string> FilterTextProperty = AvaloniaProperty.Register<FilterButton, string>(
            nameof(FilterText),
            defaultValue: null,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        /// <summary>
        /// Defaults to true, so a non-empty filter shows the clear button unless this is turned
        /// off.
        /// </summary>
        public static readonly StyledProperty<bool> AllowClearFilterProperty = AvaloniaProperty.Register<FilterButton, bool>(
            nameof(AllowClearFilter),
            defaultValue: true,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        public static readonly StyledProperty<string> FilterTooltipTextProperty = AvaloniaProperty.Register<FilterButton, string>(
            nameof(FilterTooltipText),
            defaultValue: null,
            defaultBindingMode: Avalonia.Data.BindingMode.OneWay);

        /// <summary>
        /// Bubbles from this button up through its ancestors, so a containing control can handle
        /// the clear action.
        /// </summary>
        public static readonly RoutedEvent<RoutedEventArgs> ClearFilterClickEvent =
            RoutedEvent.Register<FilterButton, RoutedEventArgs>(
                nameof(ClearFilterClick),
                RoutingStrategies.Bubble);

        public string Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string FilterText
        {
            get { return GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        public bool AllowClearFilter
        {
            get { return GetValue(AllowClearFilterProperty); }
            set { SetValue(AllowClearFilterProperty, value); }
        }

        public string FilterTooltipText
        {
            get { return GetValue(FilterTooltipTextProperty); }
            set { SetValue(FilterTooltipTextProperty, value); }
        }

        public event EventHandler<RoutedEventArgs> ClearFilterClick
        {
            add => AddHandler(ClearFilterClickEvent, value);
            remove => RemoveHandler(ClearFilterClickEvent, value);
        }

        /// <summary>
        /// The ForTesting members expose the inner controls so tests can check the text and
        /// visibility state that OnPropertyChanged sets.
        /// </summary>
        internal string TitleControlTextForTesting { get => mTitleTextBlock.Text; }
        public Button ClearFilterButtonForTesting { get => mClearFilterButton; }
        internal Image DropDownImageForTesting { get => mDropDownImage; }
        internal bool IsUnitTesting { get; set; }


        public FilterButton()
        {
            BuildComponents();
        }

        void BuildComponents()
        {
            // Left alignment lets the button size to its content instead of stretching to the
            // width of its container.
            HorizontalAlignment = HorizontalAlignment.Left;

            Cursor = Cursors.Hand;

            // A transparent brush draws no fill, but unlike a null background it keeps the whole
            // button area hit-testable.
            Background = Brushes.Transparent;

            MinHeight = 16;

            Focusable = true;

            mTitleTextBlock = ControlBuilder.TextBlocks.CreateTextBlock();

            mTitleTextBlock.VerticalAlignment = VerticalAlignment.Center;
            mTitleTextBlock.Foreground =
                AppUiFramework.Theme.ThemeBrushes.GetBrush(
                    AppUiFramework.Theme.ThemeBrushes.Name.TextDescriptorBrush);

            mFilterTextBlock = ControlBuilder.TextBlocks.CreateTextBlock();

            mFilterTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            mFilterTextBlock.FontWeight = FontWeight.SemiBold;
            mFilterTextBlock.Margin = new Thickness(3, 0, 0, 0);
            mFilterTextBlock.VerticalAlignment = VerticalAlignment.Center;
            // Stays hidden until FilterText becomes non-empty.
            mFilterTextBlock.IsVisible = false;

            mDropDownImage = new Image()
            {
                Source = PlasticImages.GetImage(PlasticImages.Name.FilterButtonChevronDown),
                Height = 8,
                Margin = ControlBuilder.Margin.DefaultLeft
            };
            mDropDownImage.VerticalAlignment = VerticalAlignment.Center;

            mClearFilterButton = ControlBuilder.Buttons.CreateFlatButton();
            mClearFilterButton.Padding = new Thickness(3);
            mClearFilterButton.MinHeight = mClearFilterButton.MinWidth = 0;
            mClearFilterButton.Content = new Image
            {
                Width = 8,
                Height = 8,
                Source = PlasticImages.GetImage(PlasticImages.Name.ButtonClose)
            };
            mClearFilterButton.VerticalAlignment = VerticalAlignment.Center;
            mClearFilterButton.Margin = new Thickness(3, 0, 0, 0);
            // Stays hidden until a filter is set and clearing is allowed; the dropdown image shows
            // in its place.
            mClearFilterButton.IsVisible = false;

            DockPanel filterPanel = new DockPanel()
            { Margin = new Thickness(5, 0) };

            filterPanel.AddChildren<Control>(
                null,
                new TextBlock[] { mTitleTextBlock },
                mFilterTextBlock,
                new Control[]
                {
                    mDropDownImage,
                    mClearFilterButton
                },
                null,
                DockPanelChildrenOrder.TopBottomLeftRight);

            Content = filterPanel;
        }

        protected override void OnAttachedToLogicalTree(LogicalTreeAttachmentEventArgs e)
        {
            // Paired with the detach override, so the handler is added once per attachment and
            // re-attaching does not subscribe it twice.
            mClearFilterButton.Click += OnClearFilterButtonClick;
            base.OnAttachedToLogicalTree(e);
        }

        protected override void OnDetachedFromLogicalTree(LogicalTreeAttachmentEventArgs e)
        {
            mClearFilterButton.Click -= OnClearFilterButtonClick;
            base.OnDetachedFromLogicalTree(e);
        }

        protected override void OnPointerEntered(PointerEventArgs e)
        {
            // The title switches to the regular text brush on hover and back to the descriptor
            // brush in OnPointerExited.
            mTitleTextBlock.Foreground =
                AppUiFramework.Theme.ThemeBrushes.GetBrush(
                    AppUiFramework.Theme.ThemeBrushes.Name.TextBrush);

            base.OnPointerEntered(e);
        }

        protected override void OnPointerExited(PointerEventArgs e)
        {
            mTitleTextBlock.Foreground =
                AppUiFramework.Theme.ThemeBrushes.GetBrush(
                    AppUiFramework.Theme.ThemeBrushes.Name.TextDescriptorBrush);

            base.OnPointerExited(e);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == TitleProperty)
            {
                // Assigning the raw title drops any separator shown before, so SetupTitleSeparator
                // adds it back when filter text is present.
                mTitleTextBlock.Text = change.GetNewValue<string>();

                SetupTitleSeparator();
            }
            else if (change.Property == FilterTextProperty)
            {
                mFilterTextBlock.Text = change.GetNewValue<string>();

                // With AllowClearFilter true and text "main", the filter text and clear button
                // show and the chevron hides; with empty text only the chevron shows; with
                // AllowClearFilter false the chevron always shows and the clear button never does.
                mFilterTextBlock.IsVisible = !string.IsNullOrEmpty(mFilterTextBlock.Text);

                mClearFilterButton.IsVisible =
                    AllowClearFilter && !string.IsNullOrEmpty(mFilterTextBlock.Text);

                mDropDownImage.IsVisible =
                    !AllowClearFilter || string.IsNullOrEmpty(mFilterTextBlock.Text);

                SetupTitleSeparator();
            }
            else if (change.Property == FilterTooltipTextProperty)
            {
                // The tooltip is attached to the filter text block alone, so it appears only over
                // the filter text and not over the title.
                ToolTip.SetTip(mFilterTextBlock, change.GetNewValue<string>());
            }
            else if (change.Property == AllowClearFilterProperty)
            {
                bool allowClearFilter = change.GetNewValue<bool>();

                // Acts only when visibility has to change: turning clearing off swaps a visible
                // clear button back to the chevron. Filter text visibility is left alone.
                if (mClearFilterButton.IsVisible && !allowClearFilter)
                {
                    mClearFilterButton.IsVisible = false;
                    mDropDownImage.IsVisible = true;
                }

                // Turning clearing on while filter text is present shows the clear button and
                // hides the chevron; with no filter text nothing changes.
                if (!mClearFilterButton.IsVisible &&
                    allowClearFilter &&
                    !string.IsNullOrEmpty(mFilterTextBlock.Text))
                {

                    mClearFilterButton.IsVisible = true;
                    mDropDownImage.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Keeps the title ending in ":" only while FilterText is non-empty. For example, "Branch"
        /// becomes "Branch:" and goes back to "Branch". A null title gets no separator.
        /// </summary>
        void SetupTitleSeparator()
        {
            if (!string.IsNullOrEmpty(FilterText) &&
                mTitleTextBlock.Text?.EndsWith(TITLE_SEPARATOR) == false)
            {
                mTitleTextBlock.Text += TITLE_SEPARATOR;
            }
            else if (
                mTitleTextBlock.Text?.EndsWith(TITLE_SEPARATOR) == true &&
                string.IsNullOrEmpty(FilterText))
            {
                // Rebuilds the text from Title rather than from the displayed text, keeping one
                // character fewer than is displayed; a displayed "Branch:" of length 7 gives
                // Title.Substring(0, 6) = "Branch".
                mTitleTextBlock.Text =
                    Title.Substring(0, mTitleTextBlock.Text.Length - TITLE_SEPARATOR.Length);
            }
        }

        void OnClearFilterButtonClick(object sender, RoutedEventArgs e)
        {
            // Click is a bubbling routed event, so marking it handled keeps the clear button's
            // click from reaching handlers above that listen for this FilterButton's own Click.
            e.Handled = true;

            // Setting FilterText to null runs OnPropertyChanged, which hides the filter text and
            // clear button, shows the chevron and strips the separator before ClearFilterClick is
            // raised.
            FilterText = null;

            RaiseEvent(new RoutedEventArgs(ClearFilterClickEvent));
        }

        const string TITLE_SEPARATOR = ":";

        TextBlock mTitleTextBlock;
        TextBlock mFilterTextBlock;
        Image mDropDownImage;
        Button mClearFilterButton;
    }
}
