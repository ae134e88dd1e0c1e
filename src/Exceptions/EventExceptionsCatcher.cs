/*
 * Subscribes caller-supplied handlers to events on Avalonia, AvaloniaEdit and app controls, and
 * unsubscribes them. Each Set method does not attach the caller's handler itself. It passes the
 * handler and a ConcurrentDictionary to ProtectedEventsTranslator.TranslateAndRegister and
 * subscribes whatever delegate comes back. The matching Unset method passes the same dictionary
 * and handler to TranslateAndUnregister and removes the delegate it returns. The dictionaries are
 * this class's only state: there is one per handler signature, each keyed by the caller's handler
 * and shared by every event with that signature. Two extra Set/Unset pairs bind a text box's text
 * and a slider's value through observables instead of events.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Selection;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.Media;
using AvaloniaEdit;
using AvaloniaEdit.Document;
using AvaloniaEdit.Editing;
using AvaloniaEdit.Indentation;
using AvaloniaEdit.Rendering;
using PlasticGui;
using AppUiFramework.Controls;
using AppUiFramework.Threading;
using Avalonia.Controls.Models.TreeDataGrid;

namespace AppUiFramework.Exceptions
{
    /// <summary>
    /// Each instance owns its own set of dictionaries. An Unset call made on a different instance
    /// than the matching Set call looks in different dictionaries from the ones the registration
    /// went into.
    /// </summary>
    public class EventExceptionsCatcher
    {
        //Menuclosed event
        public void SetMenuClosedEvent(ContextMenu contextMenu, EventHandler<RoutedEventArgs> eventHandler)
        {
            // Context menu Closed carries RoutedEventArgs, so its entry goes into
            // mRoutedEventProtections together with Click, LostFocus, Expanded, Collapsed,
            // SubmenuOpened, IsCheckedChanged and ClearFilterClick. The dictionary key is only the
            // handler, so the event being subscribed is not part of it.
            contextMenu.Closed += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections, eventHandler);
        }

         public void SetClosedEvent(TopLevel topLevel, EventHandler eventHandler)
        {
            // TopLevel.Closed is a non-generic EventHandler, so it goes into
            // mDatalessEventProtections with every other plain EventHandler event here. Examples
            // are activation, layout, caret moves, timer ticks, segment changes and native menu
            // clicks. For a null topLevel, C# evaluates the translator call before invoking the
            // add accessor, so the registration runs and then NullReferenceException is thrown.
            topLevel.Closed += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections, eventHandler);
        }
        
        public void SetActivatedEvent(Window window, EventHandler eventHandler)
        {
            // Activated and Deactivated use the same dictionary. If one handler is passed to both,
            // both registrations use one key, and what happens with a repeated key is decided
            // inside ProtectedEventsTranslator.
            window.Activated += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections, eventHandler);
        }
        
        public void SetDeactivatedEvent(Window window, EventHandler eventHandler)
        {
            // Uses the same dataless dictionary as Activated. Pair this call with
            // UnsetDeactivatedEvent, not with UnsetActivatedEvent: both would look in the same
            // dictionary, but they detach from different events.
            window.Deactivated += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections,eventHandler);
        }
        
        public void SetClosingEvent(Window window, EventHandler<WindowClosingEventArgs> eventHandler)
        {
            // WindowClosingEventArgs is its own args type, so its handlers live in a dictionary
            // keyed by EventHandler<WindowClosingEventArgs>. It is separate from the flyout
            // Closing overload below, although both events are named Closing.
            window.Closing += ProtectedEventsTranslator.TranslateAndRegister(
                mWindowClosingEventProtections, eventHandler);
        }

        public void SetClosingEvent(PopupFlyoutBase popupFlyout, EventHandler<CancelEventArgs> eventHandler)
        {
            // PopupFlyoutBase.Closing is keyed by EventHandler<CancelEventArgs> in
            // mCancelEventProtections. This is not mCancelProtections, which
            // TreeDataGrid.SelectionChanging uses. In C#, CancelEventHandler and
            // EventHandler<CancelEventArgs> are different delegate types even though their
            // signatures match, so neither dictionary can hold the other's handlers.
            popupFlyout.Closing += ProtectedEventsTranslator.TranslateAndRegister(
                mCancelEventProtections, eventHandler);
        }

        public void SetFlyoutOpenedEvent(PopupFlyoutBase flyout, EventHandler eventHandler)
        {
            // Flyout Opened is a plain EventHandler, whereas flyout Closing above takes
            // CancelEventArgs. Opening and closing handlers for one flyout therefore end up in two
            // different dictionaries.
            flyout.Opened += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections, eventHandler);
        }

        public void SetPopupClosedEvent(Popup popup, EventHandler<EventArgs> eventHandler)
        {
            // Popup.Closed is declared as EventHandler<EventArgs>. That is a different delegate
            // type from the non-generic EventHandler, so it uses mEventProtections rather than the
            // dataless dictionary. NativeMenu.NeedsUpdate is the only other event that uses
            // mEventProtections.
            popup.Closed += ProtectedEventsTranslator.TranslateAndRegister(mEventProtections, eventHandler);
        }

        public void SetClickEvent(ToggleButton toggleButton, EventHandler<RoutedEventArgs> eventHandler)
        {
            // In Avalonia, ToggleButton derives from Button. For a ToggleButton argument, overload
            // resolution picks this overload because it is the more specific one. Either overload
            // would register the handler in the same dictionary and subscribe the same way.
            toggleButton.Click += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }
        
        public void SetClickEvent(Button button, EventHandler<RoutedEventArgs> eventHandler)
        {
            button.Click += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }

        public void SetClickEvent(SplitButton button, EventHandler<RoutedEventArgs> eventHandler)
        {
            // SplitButton does not derive from Button, so it needs its own overload for its Click
            // event. It still uses the shared routed-args dictionary.
            button.Click += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }

        public void SetScrollOffsetChangedEvent(TextView textView, EventHandler eventHandler)
        {
            // AvaloniaEdit's TextView raises ScrollOffsetChanged as a plain EventHandler, so it
            // shares the dataless dictionary.
            textView.ScrollOffsetChanged += ProtectedEventsTranslator.TranslateAndRegister(mDatalessEventProtections,eventHandler);
        }

         public void SetTemplateAppliedEvent(TemplatedControl control,
            EventHandler<TemplateAppliedEventArgs> eventHandler)
        {
            // TemplateApplied gets a dictionary of its own because its handler type is
            // EventHandler<TemplateAppliedEventArgs>. Every distinct args type in this class
            // follows this rule.
            control.TemplateApplied += ProtectedEventsTranslator.
                TranslateAndRegister(mTemplateAppliedEventProtections, eventHandler);
        }

        public void SetLayoutUpdatedEvent(Layoutable layoutable, EventHandler eventHandler)
        {
            // Avalonia raises LayoutUpdated after layout passes, so a handler subscribed here can
            // run many times during resizing or content changes. Each of those calls goes through
            // the translated delegate.
            layoutable.LayoutUpdated += ProtectedEventsTranslator.TranslateAndRegister(mDatalessEventProtections,
                eventHandler);
        }
        
        public void SetGotFocusEvent(Control control, EventHandler<GotFocusEventArgs> eventHandler)
        {
            // GotFocus carries GotFocusEventArgs while LostFocus carries plain RoutedEventArgs.
            // Focus-in and focus-out handlers are therefore registered in two different
            // dictionaries.
            control.GotFocus += ProtectedEventsTranslator.TranslateAndRegister(mGotFocusEventProtections,eventHandler);
        }
        
        public void SetLostFocusEvent(Control control, EventHandler<RoutedEventArgs> eventHandler)
        {
            control.LostFocus += ProtectedEventsTranslator.TranslateAndRegister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void SetTextChangedEvent(TextEditor textEditor, EventHandler eventHandler)
        {
            // TextEditor.TextChanged is a plain EventHandler. TextBox.TextChanged below is
            // generic, so the two overloads of SetTextChangedEvent use different dictionaries.
            textEditor.TextChanged += ProtectedEventsTranslator.TranslateAndRegister(mDatalessEventProtections,eventHandler);
        }

        public void SetTextChangingEvent(DropDownTextBox dropDownTextBox, EventHandler<TextChangingEventArgs> eventHandler)
        {
            // DropDownTextBox.TextChanging has its own args type and dictionary. The removal
            // counterpart is UnsetTextChangingEvent, which has no null check on dropDownTextBox.
            dropDownTextBox.TextChanging += ProtectedEventsTranslator.TranslateAndRegister(mTextChangingEventProtections,
                                                                                           eventHandler);
        }

        public void SetTextChangedEvent(TextBox textBox, EventHandler<TextChangedEventArgs> eventHandler)
        {
            // TextBox.TextChanged is keyed by EventHandler<TextChangedEventArgs>. Its Unset
            // counterpart returns early on a null text box, but this Set method does not.
            textBox.TextChanged += ProtectedEventsTranslator.TranslateAndRegister(mTextChangedEventProtections,
                                                                                           eventHandler);
        }

        public void SetDocumentChangedEvent(TextDocument textDocument, EventHandler<DocumentChangeEventArgs> eventHandler)
        {
            // TextDocument Changed and Changing both carry DocumentChangeEventArgs and share
            // mDocumentChangeEventProtections. If one handler is passed for both events, one key
            // serves both registrations.
            textDocument.Changed += ProtectedEventsTranslator.TranslateAndRegister(mDocumentChangeEventProtections,
                eventHandler);
        }
        
         public void SetDocumentChangingEvent(TextDocument textDocument, EventHandler<DocumentChangeEventArgs> eventHandler)
        {
            // Uses the same dictionary as SetDocumentChangedEvent(TextDocument, …). Each of the
            // two events must be unset through its own Unset method for its own subscription to be
            // removed.
            textDocument.Changing += ProtectedEventsTranslator.TranslateAndRegister(mDocumentChangeEventProtections,
                eventHandler);
        }

        public void SetTextEnteringEvent(TextArea textArea, EventHandler<TextInputEventArgs> eventHandler)
        {
            // TextEntering and TextEntered both use TextInputEventArgs, so both are registered in
            // mTextInputEventProtections.
            textArea.TextEntering += ProtectedEventsTranslator.TranslateAndRegister(
                mTextInputEventProtections,
                eventHandler);
        }
        
        public void SetTextEnteredEvent(TextArea textArea, EventHandler<TextInputEventArgs> eventHandler)
        {
            // Shares the dictionary with TextEntering above. Remove it with UnsetTextEnteredEvent,
            // which detaches from TextEntered on the same text area.
            textArea.TextEntered += ProtectedEventsTranslator.TranslateAndRegister(
                mTextInputEventProtections,
                eventHandler);
        }

        public void SetDocumentChangedEvent(TextArea textArea, EventHandler<DocumentChangedEventArgs> eventHandler)
        {
            // TextArea.DocumentChanged takes DocumentChangedEventArgs, with a "d". That differs
            // from the DocumentChangeEventArgs of TextDocument.Changed, so it goes into
            // mDocumentChangedEventProtections rather than mDocumentChangeEventProtections.
            textArea.DocumentChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mDocumentChangedEventProtections,
                
                eventHandler);
        }

        public void SetCaretPositionChangedEvent(TextArea textArea, EventHandler eventHandler)
        {
            // textArea.Caret is read once when subscribing, so the handler is attached to that
            // Caret object. UnsetCaretPositionChangedEvent reads Caret again and detaches from
            // whatever object the property returns at that time.
            textArea.Caret.PositionChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections,
                eventHandler);
        }

        public void SetSelectedIndexChangedEvent(DropDownTextBox dropDownTextBox, EventHandler eventHandler)
        {
            // SelectedIndexChanged on DropDownTextBox is a plain EventHandler, so it carries no
            // index. A handler has to read the current index from the control itself.
            dropDownTextBox.SelectedIndexChanged += ProtectedEventsTranslator.TranslateAndRegister(mDatalessEventProtections,
                eventHandler);
        }
        
        public void SetContainerPreparedEvent(
            ItemsControl itemsControl,
            EventHandler<ContainerPreparedEventArgs> eventHandler)
        {
            // ContainerPrepared handlers are kept in mContainerPreparedEventArgs, which is keyed
            // by EventHandler<ContainerPreparedEventArgs>.
            itemsControl.ContainerPrepared += ProtectedEventsTranslator.TranslateAndRegister(
                mContainerPreparedEventArgs,
                eventHandler);
        }
        
        public void SetContainerClearingEvent(
            ItemsControl itemsControl,
            EventHandler<ContainerClearingEventArgs> eventHandler)
        {
            // ContainerClearing has its own dictionary, mContainerClearingEventArgs, apart from
            // ContainerPrepared, because its args type is different.
            itemsControl.ContainerClearing += ProtectedEventsTranslator.TranslateAndRegister(
                mContainerClearingEventArgs,
                eventHandler);
        }

        public void SetSelectedDateChangedEvent(CalendarDatePicker calendarDatePicker,
                                                EventHandler<SelectionChangedEventArgs> eventHandler)
        {
            // SelectedDateChanged on CalendarDatePicker, SelectedDatesChanged on Calendar and
            // SelectionChanged on SelectingItemsControl all carry SelectionChangedEventArgs. All
            // three share mSelectionChangedEventProtections.
            calendarDatePicker.SelectedDateChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mSelectionChangedEventProtections,
                eventHandler);
        }

         public void SetSelectedDatesChangedEvent(Calendar calendar,
                                                EventHandler<SelectionChangedEventArgs> eventHandler)
        {
            // Calendar's event reports a change to a set of dates, but it is registered exactly
            // like the single-date picker event above.
            calendar.SelectedDatesChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mSelectionChangedEventProtections,
                eventHandler);
        }

        public void SetPropertyChangedEvent(
            Visual visual,
            EventHandler<AvaloniaPropertyChangedEventArgs> eventHandler)
        {
            // Visual.PropertyChanged fires for every Avalonia property change on the visual, not
            // for one chosen property. The handler has to filter by e.Property itself.
            visual.PropertyChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mPropertyChangedEventProtections,
                eventHandler);
        }
        
        public void SetClearFilterClickEvent(FilterButton filterButton, 
                                             EventHandler<RoutedEventArgs> eventHandler)
        {
           // FilterButton.ClearFilterClick is a routed-args event, so its entries join the shared
           // routed dictionary.
           filterButton.ClearFilterClick += ProtectedEventsTranslator.TranslateAndRegister(
                mRoutedEventProtections,
                eventHandler);
        }
        
         public void SetTickEvent(PlasticDispatcherTimer timer, EventHandler eventHandler)
        {
            // The timer's Tick is a plain EventHandler. The translator's returned delegate is what
            // the timer invokes on each tick.
            timer.Tick += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetTickEvent(PlasticDispatcherTimer timer, EventHandler eventHandler)
        {
            // Removal only works if TranslateAndUnregister returns a delegate equal to the one
            // that was added. In C#, removing a delegate that is not in the event's invocation
            // list, or removing null, leaves the event unchanged without raising an error.
            timer.Tick -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetObservableTextProperty(TextBox textBox, Action<string> action)
        {
            // The text box is used only for this null check; the unregistration is keyed by the
            // action alone. No event is detached here, so any end to the observable subscription
            // can only come from TranslateAndUnregister.
            if (textBox == null)
                return;

            ProtectedEventsTranslator.TranslateAndUnregister(
                mStringObservableProtections,
                action);
        }

        public void UnsetObservableValueProperty(Slider slider, Action<double> action)
        {
            // This is the slider counterpart of the method above. It uses
            // mDoubleObservableProtections, and the slider argument serves only as the null gate.
            if (slider == null)
                return;

            ProtectedEventsTranslator.TranslateAndUnregister(
                mDoubleObservableProtections,
                action);
        }

        public void SetSelectedSegmentChangedEvent(ButtonGroup buttonGroup, EventHandler eventHandler)
        {
            // ButtonGroup.SelectedSegmentChanged is a plain EventHandler and shares the dataless
            // dictionary.
            buttonGroup.SelectedSegmentChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetSelectedSegmentChangedEvent(ButtonGroup buttonGroup, EventHandler eventHandler)
        {
            // Pair this with SetSelectedSegmentChangedEvent and pass an equal handler. The removal
            // happens on the ButtonGroup passed in here.
            buttonGroup.SelectedSegmentChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections,
                eventHandler);
        }
        
        public void SetObservableTextProperty(TextBox textBox, Action<string> action)
        {
            // A null text box returns before the translator is called, so nothing is registered
            // and no observable is created.
            if (textBox == null)
                return;

            // Avalonia's GetObservable yields the property's current value first and then each
            // later value. The translator receives that observable together with the action, not
            // an event. Any return value is not kept here; the only thing that can later identify
            // this registration is the dictionary entry under the action.
            ProtectedEventsTranslator.TranslateAndRegister(
                mStringObservableProtections,
                textBox.GetObservable(TextBox.TextProperty),
                action);
        }

        public void SetObservableValueProperty(Slider slider, Action<double> action)
        {
            if (slider == null)
                return;

            // Slider derives from RangeBase, so RangeBase.ValueProperty is the slider's value as a
            // double. That is why this overload takes Action<double> and
            // mDoubleObservableProtections.
            ProtectedEventsTranslator.TranslateAndRegister(
                mDoubleObservableProtections,
                slider.GetObservable(RangeBase.ValueProperty),
                action);
        }

         public void AddHandler(
            Control control,
            RoutedEvent<ContextRequestedEventArgs> contextRequestedEvent,
            EventHandler<ContextRequestedEventArgs> eventHandler)
        {
            // The ContextRequested handler is added with Bubble only, so it runs as the event
            // travels up from the originating element to this control. Avalonia's AddHandler
            // without handledEventsToo does not call it for events that an earlier handler already
            // marked as handled.
            control.AddHandler(
                contextRequestedEvent,
                ProtectedEventsTranslator.TranslateAndRegister(
                    mContextRequestedEventProtections,
                    eventHandler),
                RoutingStrategies.Bubble);
        }
        
        internal void AddHandler(
           Control control,
           RoutedEvent<DragEventArgs> dragEvent,
           EventHandler<DragEventArgs> eventHandler)
        {
            // This method is internal, so only this assembly can call it. Direct and Bubble are
            // combined so the handler receives the drag event whether it is raised directly on
            // this control or bubbles up from a descendant.
            control.AddHandler(
                dragEvent,
                ProtectedEventsTranslator.TranslateAndRegister(
                    mDragEventProtections,
                    eventHandler),
                RoutingStrategies.Direct | RoutingStrategies.Bubble);
        }

        public void SetSelectionChangingEvent(TreeDataGrid treeDataGrid,
            CancelEventHandler eventHandler)
        {
            // SelectionChanging takes the non-generic CancelEventHandler, so it uses
            // mCancelProtections. Its values are CancelEventProtection objects rather than the
            // generic EventProtection<T> used elsewhere.
            treeDataGrid.SelectionChanging += ProtectedEventsTranslator.TranslateAndRegister(
                mCancelProtections, eventHandler);
        }

        public void SetRowDragStartedEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragStartedEventArgs> eventHandler)
        {
            // RowDragStarted has its own args type and dictionary. RowDragOver and RowDrop share a
            // different one, mRowDragEventProtections.
            treeDataGrid.RowDragStarted += ProtectedEventsTranslator.TranslateAndRegister(
                mRowDragStartedEventProtections, eventHandler);
        }
        
        public void UnsetRowDragStartedEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragStartedEventArgs> eventHandler)
        {
            treeDataGrid.RowDragStarted -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowDragStartedEventProtections, eventHandler);
        }

        public void SetRowDragOverEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragEventArgs> eventHandler)
        {
            // RowDragOver and RowDrop both carry TreeDataGridRowDragEventArgs and are registered
            // in the same dictionary.
            treeDataGrid.RowDragOver += ProtectedEventsTranslator.TranslateAndRegister(
                mRowDragEventProtections, eventHandler);
        } 

         public void SetRowDropEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragEventArgs> eventHandler)
        {
            // Shares mRowDragEventProtections with RowDragOver. UnsetRowDropEvent detaches from
            // RowDrop specifically.
            treeDataGrid.RowDrop += ProtectedEventsTranslator.TranslateAndRegister(
                mRowDragEventProtections, eventHandler);
        } 
        

        public void SetRowExpandingEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // The source's type is fixed to HierarchicalTreeDataGridSource<IPlasticTreeNode>, so
            // only sources over that node type compile here. RowExpanding, RowExpanded and
            // RowCollapsing all share mRowEventProtections.
            treeDataGridSource.RowExpanding += ProtectedEventsTranslator.TranslateAndRegister(
                mRowEventProtections, eventHandler);
        }

        public void SetRowExpandedEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // Uses the same row-event dictionary as RowExpanding. The Set and Unset methods for
            // each of these row events attach to and detach from the event named in the method.
            treeDataGridSource.RowExpanded += ProtectedEventsTranslator.TranslateAndRegister(
                mRowEventProtections, eventHandler);
        }
        
        public void SetRowCollapsingEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // RowCollapsing is the third row event keyed in mRowEventProtections. It is removed by
            // UnsetRowCollapsingEvent.
            treeDataGridSource.RowCollapsing += ProtectedEventsTranslator.TranslateAndRegister(
                mRowEventProtections, eventHandler);
        }
        
        public void SetExpandedEvent(Expander expander, EventHandler<RoutedEventArgs> eventHandler)
        {
            // Expander Expanded and Collapsed carry RoutedEventArgs, so both go into the shared
            // routed dictionary.
            expander.Expanded += ProtectedEventsTranslator.TranslateAndRegister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void SetCollapsedEvent(Expander expander, EventHandler<RoutedEventArgs> eventHandler)
        {
            expander.Collapsed += ProtectedEventsTranslator.TranslateAndRegister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void UnsetSelectionChangingEvent(TreeDataGrid treeDataGrid,
            CancelEventHandler eventHandler)
        {
            // A null tree returns before TranslateAndUnregister is called. The dictionary is not
            // touched, so any entry previously registered for this handler stays in place.
            if (treeDataGrid == null)
                return;

            treeDataGrid.SelectionChanging -= ProtectedEventsTranslator.TranslateAndUnregister(
                mCancelProtections, eventHandler);
        }
        
        public void UnsetRowDragOverEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragEventArgs> eventHandler)
        {
            // There is no null check here, unlike UnsetSelectionChangingEvent. For a null grid,
            // the translator call still runs before the removal throws NullReferenceException.
            treeDataGrid.RowDragOver -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowDragEventProtections, eventHandler);
        }

        public void UnsetRowDropEvent(TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridRowDragEventArgs> eventHandler)
        {
            // Removes the RowDrop subscription, using the dictionary that RowDragOver also uses.
            treeDataGrid.RowDrop -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowDragEventProtections, eventHandler);
        }
        
        public void UnsetRowExpandingEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // Pairs with SetRowExpandingEvent, using the same row-event dictionary and an equal
            // handler.
            treeDataGridSource.RowExpanding -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowEventProtections, eventHandler);
        }

        public void UnsetRowExpandedEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // Detaches from RowExpanded on the given source. The source must be the same object
            // that was subscribed, or the -= has nothing to remove.
            treeDataGridSource.RowExpanded -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowEventProtections, eventHandler);
        }
        
        public void UnsetRowCollapsingEvent(
            HierarchicalTreeDataGridSource<IPlasticTreeNode> treeDataGridSource,
            EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>> eventHandler)
        {
            // This is the removal counterpart of SetRowCollapsingEvent. Like the other row-event
            // methods, it has no null guard on the source.
            treeDataGridSource.RowCollapsing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRowEventProtections, eventHandler);
        }
        
        public void SetDoubleTappedEvent(InputElement inputElement, EventHandler<TappedEventArgs> eventHandler)
        {   
            // DoubleTapped and Tapped both carry TappedEventArgs and share
            // mTappedEventProtections.
            inputElement.DoubleTapped += ProtectedEventsTranslator.TranslateAndRegister(
                mTappedEventProtections, eventHandler);
        }

        public void SetTappedEvent(InputElement inputElement, EventHandler<TappedEventArgs> eventHandler)
        {   
            // Tapped shares its dictionary with DoubleTapped above. Passing one handler to both
            // registers it under the same key.
            inputElement.Tapped += ProtectedEventsTranslator.TranslateAndRegister(
                mTappedEventProtections, eventHandler);
        }

        public void SetCellPreparedEvent(
            TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridCellEventArgs> eventHandler)
        {
            // CellPrepared and CellClearing both carry TreeDataGridCellEventArgs, and both are
            // registered in mCellPreparedEventProtections.
            treeDataGrid.CellPrepared += ProtectedEventsTranslator.TranslateAndRegister(
                mCellPreparedEventProtections,
                eventHandler);
        }
        
        public void SetCellClearingEvent(
            TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridCellEventArgs> eventHandler)
        {
            // CellClearing uses the same dictionary as CellPrepared, despite that dictionary's
            // name.
            treeDataGrid.CellClearing += ProtectedEventsTranslator.TranslateAndRegister(
                mCellPreparedEventProtections,
                eventHandler);
        }

        public void SetClickEvent(MenuItem menuItem, EventHandler<RoutedEventArgs> eventHandler)
        {
            // A null menu item is skipped silently. The handler is neither registered with the
            // translator nor attached.
            if (menuItem == null)
                return;

            menuItem.Click += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }

        public void SetClickEvent(NativeMenuItem menuItem, EventHandler eventHandler)
        {
            // NativeMenuItem.Click is a plain EventHandler, unlike MenuItem.Click, which is
            // routed. These two overloads therefore use different dictionaries.
            menuItem.Click += ProtectedEventsTranslator.TranslateAndRegister(mDatalessEventProtections,
                eventHandler);
        }
        
        public void SetUpdateNeededEvent(NativeMenu menu, EventHandler<EventArgs> eventHandler)
        {
            // NativeMenu.NeedsUpdate is declared as EventHandler<EventArgs>, so it shares
            // mEventProtections with Popup.Closed.
            menu.NeedsUpdate += ProtectedEventsTranslator.TranslateAndRegister(mEventProtections,
                eventHandler);
        }

        public void SetSubMenuOpenedEvent(MenuItem menuItem, EventHandler<RoutedEventArgs> eventHandler)
        {
            // SubmenuOpened is a routed event on MenuItem and joins the shared routed dictionary.
            menuItem.SubmenuOpened += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }

        public void SetSelectionChangedEvent(SelectingItemsControl control, EventHandler<SelectionChangedEventArgs> eventHandler)
        {
            // SelectingItemsControl is the Avalonia base of ListBox and ComboBox, among others, so
            // one overload covers all of them.
            control.SelectionChanged += ProtectedEventsTranslator.TranslateAndRegister(mSelectionChangedEventProtections,
                eventHandler);
        }

        public void SetSelectionChangedEvent(
            ITreeSelectionModel selection,
             EventHandler<TreeSelectionModelSelectionChangedEventArgs> eventHandler)
        {
            // TreeDataGrid's ITreeSelectionModel reports its changes with
            // TreeSelectionModelSelectionChangedEventArgs. That type has its own dictionary,
            // separate from the list selection events.
            selection.SelectionChanged += ProtectedEventsTranslator.TranslateAndRegister(
                mSelectionModelSelectionChangedEventProtections,
                eventHandler);
        }

        public void SetPointerPressedEvent(Control control, EventHandler<PointerPressedEventArgs> eventHandler)
        {
            // PointerPressed and PointerReleased each have their own args types and dictionaries.
            // This method takes a Control, while the moved, entered and exited methods accept any
            // InputElement.
            control.PointerPressed += ProtectedEventsTranslator.TranslateAndRegister(mPointerPressedEventProtections,eventHandler);
        }
        
        public void SetPointerWheelEvent(InputElement element, EventHandler<PointerWheelEventArgs> eventHandler)
        {
            // PointerWheelChanged carries PointerWheelEventArgs and is stored in its own
            // dictionary.
            element.PointerWheelChanged += ProtectedEventsTranslator.TranslateAndRegister(mPointerWheelEventProtections,eventHandler);
        }
        
        public void SetKeyDownEvent(Control control, EventHandler<KeyEventArgs> eventHandler)
        {
            // KeyDown handlers are kept in mKeyEventProtections. Nothing in this class subscribes
            // KeyUp.
            control.KeyDown += ProtectedEventsTranslator.TranslateAndRegister(mKeyEventProtections,eventHandler);
        }
        
        public void SetPointerReleasedEvent(Control control, EventHandler<PointerReleasedEventArgs> eventHandler)
        {
            // PointerReleased uses mPointerReleasedEventProtections, apart from the plain
            // PointerEventArgs dictionary.
            control.PointerReleased += ProtectedEventsTranslator.TranslateAndRegister(mPointerReleasedEventProtections,
                eventHandler);
        }

        public void SetPointerMovedEvent(InputElement control, EventHandler<PointerEventArgs> eventHandler)
        {
            // PointerMoved, PointerEntered and PointerExited all carry PointerEventArgs and share
            // mPointerEventProtections.
            control.PointerMoved += ProtectedEventsTranslator.TranslateAndRegister(mPointerEventProtections,eventHandler);
        }
        
        public void SetPointerEnteredEvent(InputElement inputElement, EventHandler<PointerEventArgs> eventHandler)
        {
            // PointerEntered shares its dictionary with PointerMoved and PointerExited.
            inputElement.PointerEntered += ProtectedEventsTranslator.TranslateAndRegister(mPointerEventProtections,eventHandler);
        }
        
        public void SetPointerExitedEvent(InputElement inputElement, EventHandler<PointerEventArgs> eventHandler)
        {
            // This is the last of the three events in mPointerEventProtections.
            inputElement.PointerExited += ProtectedEventsTranslator.TranslateAndRegister(mPointerEventProtections,eventHandler);
        }

        public void SetIsCheckedChangedEvent(ToggleButton toggleButton, EventHandler<RoutedEventArgs> eventHandler)
        {
            // IsCheckedChanged carries RoutedEventArgs. A handler has to read IsChecked from the
            // toggle button to learn the new state.
            toggleButton.IsCheckedChanged += ProtectedEventsTranslator.TranslateAndRegister(mRoutedEventProtections,
                eventHandler);
        }

        public void SetScrollChangedEvent(ScrollViewer scrollViewer, EventHandler<ScrollChangedEventArgs> eventHandler)
        {
            // ScrollChanged carries ScrollChangedEventArgs and has its own dictionary.
            scrollViewer.ScrollChanged += ProtectedEventsTranslator.TranslateAndRegister(mScrollChangedEventProtections,
                eventHandler);
        }

        public void UnsetMenuClosedEvent(ContextMenu contextMenu, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (contextMenu == null)
                return;

            // Pairing depends on passing an equal handler. Delegates compare equal when their
            // target and method match. So new EventHandler<RoutedEventArgs>(view.OnClosed),
            // created twice, gives equal dictionary keys, whereas two separately written lambdas
            // do not match as keys, even if their bodies are identical.
            contextMenu.Closed -= ProtectedEventsTranslator.TranslateAndUnregister(mRoutedEventProtections, eventHandler);
        }

        public void UnsetClosedEvent(TopLevel topLevel, EventHandler eventHandler)
        {
            if (topLevel == null)
                return;

            // A null topLevel returns before the translator runs. This differs from
            // SetClosedEvent, which has no such check.
            topLevel.Closed -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections, eventHandler);
        }
        
        public void UnsetActivatedEvent(Window window, EventHandler eventHandler)
        {
            if (window == null)
                return;

            // Removes the Activated subscription using the dataless dictionary. Because
            // Deactivated shares that dictionary, both pairs have to use equal handlers to match.
            window.Activated -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections, eventHandler);
        }
        public void UnsetDeactivatedEvent(Window window, EventHandler eventHandler)
        {
            if (window == null)
                return;

            // This is the counterpart of SetDeactivatedEvent, with the same null guard as
            // UnsetActivatedEvent.
            window.Deactivated -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections, eventHandler);
        }
        public void UnsetClosingEvent(Window window, EventHandler<WindowClosingEventArgs> eventHandler)
        {
            if (window == null)
                return;

            // This overload targets Window.Closing and looks in mWindowClosingEventProtections.
            // The flyout overload below looks in mCancelEventProtections.
            window.Closing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mWindowClosingEventProtections, eventHandler);
        }

        public void UnsetClosingEvent(PopupFlyoutBase popupFlyout, EventHandler<CancelEventArgs> eventHandler)
        {
            // There is no null check here. For a null popupFlyout, the translator call runs first
            // and then the removal throws NullReferenceException.
            popupFlyout.Closing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mCancelEventProtections, eventHandler);
        }

        public void UnsetFlyoutOpenedEvent(PopupFlyoutBase flyout, EventHandler eventHandler)
        {
            // Pairs with SetFlyoutOpenedEvent through the dataless dictionary.
            flyout.Opened -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections, eventHandler);
        }

        public void UnsetPopupClosedEvent(Popup popup, EventHandler<EventArgs> eventHandler)
        {
            // Looks in mEventProtections, the same dictionary that SetPopupClosedEvent used.
            popup.Closed -= ProtectedEventsTranslator.TranslateAndUnregister(mEventProtections, eventHandler);
        }

        public void UnsetClickEvent(ToggleButton toggleButton, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (toggleButton == null)
                return;

            // For a ToggleButton argument, the compiler selects this overload over the Button one,
            // because ToggleButton derives from Button.
            toggleButton.Click -= ProtectedEventsTranslator.TranslateAndUnregister(mRoutedEventProtections, eventHandler);
        }
        
        public void UnsetClickEvent(Button button, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (button == null)
                return;

            // A null button returns before the translator runs.
            button.Click -= ProtectedEventsTranslator.TranslateAndUnregister(mRoutedEventProtections,
                eventHandler);
        }

         public void UnsetClickEvent(SplitButton button, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (button == null)
                return;

            // SplitButton needs its own overload, matching SetClickEvent(SplitButton, …).
            button.Click -= ProtectedEventsTranslator.TranslateAndUnregister(mRoutedEventProtections,
                eventHandler);
        }
        
        public void UnsetScrollOffsetChangedEvent(TextView textView, EventHandler eventHandler)
        {
            // Removes the scroll offset handler from the TextView through the dataless dictionary.
            // There is no null guard.
            textView.ScrollOffsetChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetLayoutUpdatedEvent(Layoutable layoutable, EventHandler eventHandler)
        {
            // LayoutUpdated subscriptions are removed here, on the same Layoutable that was
            // subscribed.
            layoutable.LayoutUpdated -= ProtectedEventsTranslator.TranslateAndUnregister(mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetTextChangedEvent(TextEditor textEditor, EventHandler eventHandler)
        {
            // This overload is for TextEditor and its plain EventHandler. The TextBox overload
            // below uses a different dictionary.
            textEditor.TextChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mDatalessEventProtections, eventHandler);
        }

        public void UnsetTextChangingEvent(DropDownTextBox dropDownTextBox, EventHandler<TextChangingEventArgs> eventHandler)
        {
            // Pairs with SetTextChangingEvent on DropDownTextBox.
            dropDownTextBox.TextChanging -= ProtectedEventsTranslator.TranslateAndUnregister(
                mTextChangingEventProtections, eventHandler);
        }

        public void UnsetTextChangedEvent(TextBox textBox, EventHandler<TextChangedEventArgs> eventHandler)
        {
            if (textBox == null)
                return;

            // A null text box returns early. The removal uses mTextChangedEventProtections.
            textBox.TextChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mTextChangedEventProtections,
                                                                                           eventHandler);
        }

        public void UnsetDocumentChangedEvent(TextDocument textDocument, EventHandler<DocumentChangeEventArgs> eventHandler)
        {
            // TextDocument.Changed and Changing share a dictionary. This method detaches only from
            // Changed.
            textDocument.Changed -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDocumentChangeEventProtections,
                eventHandler);
        }
        
        public void UnsetDocumentChangingEvent(TextDocument textDocument, EventHandler<DocumentChangeEventArgs> eventHandler)
        {
            // Detaches only from Changing, using the same dictionary as the Changed removal above.
            textDocument.Changing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDocumentChangeEventProtections,
                eventHandler);
        }

        public void UnsetTextEnteringEvent(TextArea textArea, EventHandler<TextInputEventArgs> eventHandler)
        {
            // Pairs with SetTextEnteringEvent through mTextInputEventProtections.
            textArea.TextEntering -= ProtectedEventsTranslator.TranslateAndUnregister(
                mTextInputEventProtections,
                eventHandler);
        }
        
        public void UnsetTextEnteredEvent(TextArea textArea, EventHandler<TextInputEventArgs> eventHandler)
        {
            // Pairs with SetTextEnteredEvent through the same text-input dictionary.
            textArea.TextEntered -= ProtectedEventsTranslator.TranslateAndUnregister(
                mTextInputEventProtections,
                eventHandler);
        }

        public void UnsetDocumentChangedEvent(TextArea textArea, EventHandler<DocumentChangedEventArgs> eventHandler)
        {
            // Looks in mDocumentChangedEventProtections, which is keyed by
            // DocumentChangedEventArgs, not by the TextDocument change args.
            textArea.DocumentChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDocumentChangedEventProtections,
                eventHandler);
        }

        public void UnsetGotFocusEvent(Control control, EventHandler<GotFocusEventArgs> eventHandler)
        {
            if (control == null)
                return;

            // A null control returns early. GotFocus removal uses its own dictionary, separate
            // from LostFocus.
            control.GotFocus -= ProtectedEventsTranslator.TranslateAndUnregister(mGotFocusEventProtections,eventHandler);
        }

        public void UnsetLostFocusEvent(Control control, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (control == null)
                return;

            // LostFocus removal goes through the shared routed dictionary, after the same null
            // check as GotFocus.
            control.LostFocus -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void UnsetCaretPositionChangedEvent(TextArea textArea, EventHandler eventHandler)
        {
            // Caret is read again at removal time. The -= applies to the caret object the property
            // returns now.
            textArea.Caret.PositionChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections,
                eventHandler);
        }

        public void UnsetSelectedIndexChangedEvent(DropDownTextBox dropDownTextBox, EventHandler eventHandler)
        {
            // Pairs with SetSelectedIndexChangedEvent through the dataless dictionary.
            dropDownTextBox.SelectedIndexChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mDatalessEventProtections,
                                                                                                     eventHandler);
        }

        public void RemoveHandler(
            Control control,
            RoutedEvent<ContextRequestedEventArgs> contextRequestedEvent,
            EventHandler<ContextRequestedEventArgs> eventHandler)
        {
            if (control == null)
                return;
            
            // Avalonia's RemoveHandler takes no routing strategies. It removes the matching
            // handler from this routed event, whatever strategies it was added with.
            control.RemoveHandler(
                contextRequestedEvent,
                ProtectedEventsTranslator.TranslateAndUnregister(
                    mContextRequestedEventProtections,
                    eventHandler));
        }
        
        public void RemoveHandler(
           Control control,
           RoutedEvent<DragEventArgs> dragEvent,
           EventHandler<DragEventArgs> eventHandler)
        {
            if (control == null)
                return;

            // Removes a drag handler added by the internal AddHandler. This method is public even
            // though the matching add method is internal.
            control.RemoveHandler(
                dragEvent,
                ProtectedEventsTranslator.TranslateAndUnregister(
                    mDragEventProtections,
                    eventHandler));
        }
        
        public void UnsetTemplateAppliedEvent(TemplatedControl control, EventHandler<TemplateAppliedEventArgs> eventHandler)
        {
            if (control == null)
                return;

            // A null control returns early. Removal uses mTemplateAppliedEventProtections.
            control.TemplateApplied -= ProtectedEventsTranslator.
                TranslateAndUnregister(mTemplateAppliedEventProtections, eventHandler);
        }

        public void UnsetDoubleTappedEvent(InputElement inputElement, EventHandler<TappedEventArgs> eventHandler)
        {   
            if (inputElement == null)
                return;

            // DoubleTapped removal is guarded against a null element.
            inputElement.DoubleTapped -= ProtectedEventsTranslator.TranslateAndUnregister(mTappedEventProtections, eventHandler);
        }
         
        public void UnsetTappedEvent(InputElement inputElement, EventHandler<TappedEventArgs> eventHandler)
        {   
            // Tapped removal has no null guard, unlike DoubleTapped above, although both use the
            // same dictionary.
            inputElement.Tapped -= ProtectedEventsTranslator.TranslateAndUnregister(mTappedEventProtections, eventHandler);
        }

        public void UnsetCellPreparedEvent(
            TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridCellEventArgs> eventHandler)
        {
            // Removal from CellPrepared uses the dictionary shared with CellClearing.
            treeDataGrid.CellPrepared -= ProtectedEventsTranslator.TranslateAndUnregister(
                mCellPreparedEventProtections,
                eventHandler);
        }
        
        public void UnsetCellClearingEvent(
            TreeDataGrid treeDataGrid,
            EventHandler<TreeDataGridCellEventArgs> eventHandler)
        {
            // CellClearing is removed through mCellPreparedEventProtections, matching how it was
            // registered.
            treeDataGrid.CellClearing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mCellPreparedEventProtections,
                eventHandler);
        }

        public void UnsetClickEvent(MenuItem menuItem, EventHandler<RoutedEventArgs> eventHandler)
        {
            if (menuItem == null)
                return;

            // A null menu item returns early, matching the guard in SetClickEvent(MenuItem, …).
            menuItem.Click -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections, eventHandler);
        }
        
        public void UnsetClickEvent(NativeMenuItem menuItem, EventHandler eventHandler)
        {
            if (menuItem == null)
                return;

            // The NativeMenuItem overload uses the dataless dictionary and a plain EventHandler.
            menuItem.Click -= ProtectedEventsTranslator.TranslateAndUnregister(
                mDatalessEventProtections, eventHandler);
        }
        
        public void UnsetUpdateNeededEvent(NativeMenu menu, EventHandler<EventArgs> eventHandler)
        {
            if (menu == null)
                return;

            // A null menu returns early. Removal uses mEventProtections.
            menu.NeedsUpdate -= ProtectedEventsTranslator.TranslateAndUnregister(mEventProtections,
                eventHandler);
        }

        public void UnsetSubMenuOpenedEvent(MenuItem menuItem, EventHandler<RoutedEventArgs> eventHandler)
        {
            // There is no null guard here. SubmenuOpened removal goes through the shared routed
            // dictionary.
            menuItem.SubmenuOpened -= ProtectedEventsTranslator.TranslateAndUnregister(mRoutedEventProtections,
                eventHandler);
        }

        public void UnsetSelectionChangedEvent(SelectingItemsControl control, EventHandler<SelectionChangedEventArgs> eventHandler)
        {   
            if (control == null)
                return;

            // A null control returns early before the list-selection removal.
            control.SelectionChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mSelectionChangedEventProtections,
                eventHandler);
        }

        public void UnsetSelectionChangedEvent(
            ITreeSelectionModel selection,
            EventHandler<TreeSelectionModelSelectionChangedEventArgs> eventHandler)
        {
            if (selection == null)
                return;

            // A null selection model returns early, before
            // mSelectionModelSelectionChangedEventProtections is touched.
            selection.SelectionChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mSelectionModelSelectionChangedEventProtections,
                eventHandler);
        }

        public void UnsetPointerPressedEvent(Control control, EventHandler<PointerPressedEventArgs> eventHandler)
        {
            // Pairs with SetPointerPressedEvent. Like the other pointer removals here, it has no
            // null guard.
            control.PointerPressed -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerPressedEventProtections,eventHandler);
        }
        
        public void UnsetPointerWheelEvent(InputElement element, EventHandler<PointerWheelEventArgs> eventHandler)
        {
            // Removes the wheel handler through mPointerWheelEventProtections.
            element.PointerWheelChanged -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerWheelEventProtections,eventHandler);
        }
        
        public void UnsetKeyDownEvent(Control control, EventHandler<KeyEventArgs> eventHandler)
        {
            // Pairs with SetKeyDownEvent through mKeyEventProtections.
            control.KeyDown -= ProtectedEventsTranslator.TranslateAndUnregister(mKeyEventProtections,eventHandler);
        }

        public void UnsetPointerReleasedEvent(Control control, EventHandler<PointerReleasedEventArgs> eventHandler)
        {
            // Removes the PointerReleased handler through its own dictionary.
            control.PointerReleased -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerReleasedEventProtections,eventHandler);
        }

        public void UnsetPointerMovedEvent(InputElement control, EventHandler<PointerEventArgs> eventHandler)
        {
            // PointerMoved removal shares mPointerEventProtections with entered and exited.
            control.PointerMoved -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerEventProtections,eventHandler);
        }
        
        public void UnsetPointerEnteredEvent(InputElement inputElement, EventHandler<PointerEventArgs> eventHandler)
        {
            // PointerEntered removal uses the same shared pointer dictionary.
            inputElement.PointerEntered -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerEventProtections,eventHandler);
        }

        public void UnsetPointerExitedEvent(InputElement inputElement, EventHandler<PointerEventArgs> eventHandler)
        {
            // PointerExited removal uses the same shared pointer dictionary.
            inputElement.PointerExited -= ProtectedEventsTranslator.TranslateAndUnregister(mPointerEventProtections,eventHandler);
        }
        
        public void UnsetSelectedDateChangedEvent(CalendarDatePicker calendarDatePicker,
                                                EventHandler<SelectionChangedEventArgs> eventHandler)
        {
            // The date picker removal uses the selection-changed dictionary, which is shared with
            // Calendar and list selection.
            calendarDatePicker.SelectedDateChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mSelectionChangedEventProtections,
                eventHandler);
        }

        public void UnsetSelectedDatesChangedEvent(Calendar calendar,
                                                EventHandler<SelectionChangedEventArgs> eventHandler)
        {
            // Calendar SelectedDatesChanged removal uses the same shared selection dictionary.
            calendar.SelectedDatesChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mSelectionChangedEventProtections,
                eventHandler);
        }

        public void UnsetPropertyChangedEvent(
            Visual visual,
            EventHandler<AvaloniaPropertyChangedEventArgs> eventHandler)
        {
            // Removes the all-properties PropertyChanged subscription from the visual.
            visual.PropertyChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mPropertyChangedEventProtections,
                eventHandler);
        }
        
        public void UnsetClearFilterClickEvent(FilterButton filterButton, 
                                               EventHandler<RoutedEventArgs> eventHandler)
        {
            // FilterButton removal goes through the shared routed dictionary.
            filterButton.ClearFilterClick -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections,
                eventHandler);
        }
        
        public void UnsetContainerPreparedEvent(
            ItemsControl itemsControl,
            EventHandler<ContainerPreparedEventArgs> eventHandler)
        {
            if (itemsControl == null)
                return;

            // A null items control returns early. Removal uses mContainerPreparedEventArgs.
            itemsControl.ContainerPrepared -= ProtectedEventsTranslator.TranslateAndUnregister(
                mContainerPreparedEventArgs,
                eventHandler);
        }
        
        public void UnsetContainerClearingEvent(
            ItemsControl itemsControl,
            EventHandler<ContainerClearingEventArgs> eventHandler)
        {
            if (itemsControl == null)
                return;

            // A null items control returns early. Removal uses mContainerClearingEventArgs.
            itemsControl.ContainerClearing -= ProtectedEventsTranslator.TranslateAndUnregister(
                mContainerClearingEventArgs,
                eventHandler);
        }

        public void UnsetIsCheckedChangedEvent(
            ToggleButton toggleButton,
            EventHandler<RoutedEventArgs> eventHandler)
        {
            if (toggleButton == null)
                return;

            // A null toggle button returns early, before the routed dictionary is used.
            toggleButton.IsCheckedChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void UnsetScrollChangedEvent(ScrollViewer scrollViewer, EventHandler<ScrollChangedEventArgs> eventHandler)
        {
            // Pairs with SetScrollChangedEvent. There is no null guard.
            scrollViewer.ScrollChanged -= ProtectedEventsTranslator.TranslateAndUnregister(
                mScrollChangedEventProtections,
                eventHandler);
        }

        public void UnsetExpandedEvent(Expander expander, EventHandler<RoutedEventArgs> eventHandler)
        {
            // Removes the Expanded subscription through the routed dictionary.
            expander.Expanded -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections,
                eventHandler);
        }

        public void UnsetCollapsedEvent(Expander expander, EventHandler<RoutedEventArgs> eventHandler)
        {
            // Removes the Collapsed subscription. The expander must be the same object that was
            // subscribed.
            expander.Collapsed -= ProtectedEventsTranslator.TranslateAndUnregister(
                mRoutedEventProtections,
                eventHandler);
        }
     
        /// <summary>
        /// Keyed by the non-generic EventHandler. Every plain EventHandler event in this class
        /// registers here, which makes it one of the two most shared dictionaries.
        /// ConcurrentDictionary allows concurrent reads and writes without external locking.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler, EventProtection> mDatalessEventProtections = new ConcurrentDictionary<EventHandler, EventProtection>();
        /// <summary>
        /// Its values are CancelEventProtection, not the generic EventProtection&lt;T&gt;, because
        /// the key type is the non-generic CancelEventHandler.
        /// </summary>
        private readonly ConcurrentDictionary<CancelEventHandler, CancelEventProtection> mCancelProtections = new ConcurrentDictionary<CancelEventHandler, CancelEventProtection>();

        /// <summary>
        /// Used only by RowDragStarted, in both the Set and the Unset method.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<TreeDataGridRowDragStartedEventArgs>,
        EventProtection<TreeDataGridRowDragStartedEventArgs>> mRowDragStartedEventProtections = new();
        /// <summary>
        /// Shared by RowDragOver and RowDrop.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<TreeDataGridRowDragEventArgs>, EventProtection<TreeDataGridRowDragEventArgs>> mRowDragEventProtections = new();
        /// <summary>
        /// Keyed by Action&lt;string&gt;. Its values are ObservableProtection objects, used by the
        /// text box observable binding rather than by any event.
        /// </summary>
        private readonly ConcurrentDictionary<Action<string>, ObservableProtection<string>> mStringObservableProtections  = new();
        /// <summary>
        /// Keyed by Action&lt;double&gt; for the slider value binding.
        /// </summary>
        private readonly ConcurrentDictionary<Action<double>, ObservableProtection<double>> mDoubleObservableProtections  = new();
        /// <summary>
        /// Keyed by EventHandler&lt;EventArgs&gt;, which is a different delegate type from the
        /// non-generic EventHandler in mDatalessEventProtections.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<EventArgs>, EventProtection<EventArgs>> mEventProtections = new ConcurrentDictionary<EventHandler<EventArgs>, EventProtection<EventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<CancelEventArgs>, EventProtection<CancelEventArgs>> mCancelEventProtections = new ConcurrentDictionary<EventHandler<CancelEventArgs>, EventProtection<CancelEventArgs>>();
        /// <summary>
        /// Used only by Window.Closing.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<WindowClosingEventArgs>, EventProtection<WindowClosingEventArgs>> mWindowClosingEventProtections = new ConcurrentDictionary<EventHandler<WindowClosingEventArgs>, EventProtection<WindowClosingEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<PointerPressedEventArgs>,EventProtection<PointerPressedEventArgs>> mPointerPressedEventProtections = new ConcurrentDictionary<EventHandler<PointerPressedEventArgs>, EventProtection<PointerPressedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<PointerWheelEventArgs>, EventProtection<PointerWheelEventArgs>> mPointerWheelEventProtections = new ConcurrentDictionary<EventHandler<PointerWheelEventArgs>, EventProtection<PointerWheelEventArgs>>();
        /// <summary>
        /// Used only by the ContextRequested AddHandler and RemoveHandler pair.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<ContextRequestedEventArgs>,EventProtection<ContextRequestedEventArgs>> mContextRequestedEventProtections = new ConcurrentDictionary<EventHandler<ContextRequestedEventArgs>, EventProtection<ContextRequestedEventArgs>>();
        /// <summary>
        /// Used only by the drag AddHandler and RemoveHandler pair.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<DragEventArgs>, EventProtection<DragEventArgs>> mDragEventProtections = new ConcurrentDictionary<EventHandler<DragEventArgs>, EventProtection<DragEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<PointerReleasedEventArgs>,EventProtection<PointerReleasedEventArgs>> mPointerReleasedEventProtections = new ConcurrentDictionary<EventHandler<PointerReleasedEventArgs>,  EventProtection<PointerReleasedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<TemplateAppliedEventArgs>,EventProtection<TemplateAppliedEventArgs>> mTemplateAppliedEventProtections = new ConcurrentDictionary<EventHandler<TemplateAppliedEventArgs>,  EventProtection<TemplateAppliedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<KeyEventArgs>, EventProtection<KeyEventArgs>> mKeyEventProtections = new ConcurrentDictionary<EventHandler<KeyEventArgs>, EventProtection<KeyEventArgs>>();
        /// <summary>
        /// Shared by every RoutedEventArgs event here: clicks, lost focus, menu closed, submenu
        /// opened, checked changes, expander toggles and filter clearing.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<RoutedEventArgs>, EventProtection<RoutedEventArgs>> mRoutedEventProtections = new ConcurrentDictionary<EventHandler<RoutedEventArgs>, EventProtection<RoutedEventArgs>>();
        /// <summary>
        /// Shared by list selection, date picker and calendar events.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<SelectionChangedEventArgs>, EventProtection<SelectionChangedEventArgs>> mSelectionChangedEventProtections = new ConcurrentDictionary<EventHandler<SelectionChangedEventArgs>, EventProtection<SelectionChangedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<AvaloniaPropertyChangedEventArgs>,
            EventProtection<AvaloniaPropertyChangedEventArgs>> mPropertyChangedEventProtections = new();
        /// <summary>
        /// Shared by PointerMoved, PointerEntered and PointerExited.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<PointerEventArgs>,EventProtection<PointerEventArgs>> mPointerEventProtections = new ConcurrentDictionary<EventHandler<PointerEventArgs>, EventProtection<PointerEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<TreeSelectionModelSelectionChangedEventArgs>,EventProtection<TreeSelectionModelSelectionChangedEventArgs>> mSelectionModelSelectionChangedEventProtections = new ConcurrentDictionary<EventHandler<TreeSelectionModelSelectionChangedEventArgs>, EventProtection<TreeSelectionModelSelectionChangedEventArgs>>();
        /// <summary>
        /// Despite its name, this dictionary also holds CellClearing registrations.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<TreeDataGridCellEventArgs>, EventProtection<TreeDataGridCellEventArgs>> mCellPreparedEventProtections = new ConcurrentDictionary<EventHandler<TreeDataGridCellEventArgs>, EventProtection<TreeDataGridCellEventArgs>>();
        /// <summary>
        /// The key type fixes the row model to HierarchicalRow&lt;IPlasticTreeNode&gt;. It is
        /// shared by the expanding, expanded and collapsing row events.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>>, EventProtection<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>>> mRowEventProtections = new ConcurrentDictionary<EventHandler<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>>,  EventProtection<RowEventArgs<HierarchicalRow<IPlasticTreeNode>>>>();
        private readonly ConcurrentDictionary<EventHandler<ContainerPreparedEventArgs>,
                                              EventProtection<ContainerPreparedEventArgs>> mContainerPreparedEventArgs = new ConcurrentDictionary<EventHandler<ContainerPreparedEventArgs>,
                                                                                                         EventProtection<ContainerPreparedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<ContainerClearingEventArgs>,
            EventProtection<ContainerClearingEventArgs>> mContainerClearingEventArgs = new ConcurrentDictionary<EventHandler<ContainerClearingEventArgs>,
                EventProtection<ContainerClearingEventArgs>>();
        /// <summary>
        /// Keyed by DocumentChangeEventArgs handlers, for TextDocument Changed and Changing.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<DocumentChangeEventArgs>,
                                              EventProtection<DocumentChangeEventArgs>> mDocumentChangeEventProtections = new ConcurrentDictionary<EventHandler<DocumentChangeEventArgs>,
                                                                                                         EventProtection<DocumentChangeEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<TextInputEventArgs>,
            EventProtection<TextInputEventArgs>> mTextInputEventProtections = new ConcurrentDictionary<EventHandler<TextInputEventArgs>, EventProtection<TextInputEventArgs>>();
        /// <summary>
        /// Keyed by DocumentChangedEventArgs handlers, for TextArea.DocumentChanged only.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<DocumentChangedEventArgs>,
                                              EventProtection<DocumentChangedEventArgs>> mDocumentChangedEventProtections = new ConcurrentDictionary<EventHandler<DocumentChangedEventArgs>,
                                                                                                         EventProtection<DocumentChangedEventArgs>>();
        /// <summary>
        /// Shared by Tapped and DoubleTapped.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<TappedEventArgs>,
                                              EventProtection<TappedEventArgs>> mTappedEventProtections = new ConcurrentDictionary<EventHandler<TappedEventArgs>,
                                                                                                                                                   EventProtection<TappedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<ScrollChangedEventArgs>,
                                              EventProtection<ScrollChangedEventArgs>> mScrollChangedEventProtections = new ConcurrentDictionary<EventHandler<ScrollChangedEventArgs>,
                                                                                                                                                           EventProtection<ScrollChangedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<TextChangedEventArgs>,
            EventProtection<TextChangedEventArgs>> mTextChangedEventProtections = new ConcurrentDictionary<EventHandler<TextChangedEventArgs>, EventProtection<TextChangedEventArgs>>();
        private readonly ConcurrentDictionary<EventHandler<GotFocusEventArgs>,
                                              EventProtection<GotFocusEventArgs>> mGotFocusEventProtections = new ConcurrentDictionary<EventHandler<GotFocusEventArgs>,
                                                                                                                                                   EventProtection<GotFocusEventArgs>>();
        /// <summary>
        /// Used only by DropDownTextBox.TextChanging.
        /// </summary>
        private readonly ConcurrentDictionary<EventHandler<TextChangingEventArgs>,
            EventProtection<TextChangingEventArgs>> mTextChangingEventProtections = new ConcurrentDictionary<EventHandler<TextChangingEventArgs>, EventProtection<TextChangingEventArgs>>();
    }
}
