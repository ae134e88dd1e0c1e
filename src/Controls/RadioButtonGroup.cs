/*
 * Builds a set of radio buttons that share one group name, so checking one unchecks the others,
 * and gives index-based and text-based access to them. Each constructor creates one button per
 * text, optionally adding a tooltip or an image per entry, and checks the first button. Handlers
 * added through the group are attached to every current button via the exception catcher and
 * recorded, so Dispose can detach each recorded handler from each button. Text lookups read a
 * TextBlock content directly, or the first TextBlock found inside a Panel content.
 */
using System;
using System.Collections.Generic;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;

using AppUiFramework.Exceptions;
using Avalonia.Input;

namespace AppUiFramework.Controls
{
    public class RadioButtonGroup
    {
        public List<RadioButton> RadioButtons { get { return mRadioButtons; } }
        /// <summary>
        /// Write-only; it applies the value to each button in the list at the time it is set.
        /// </summary>
        public bool IsEnabled { set { foreach (RadioButton radioButton in mRadioButtons) { radioButton.IsEnabled = value; } } }

        /// <summary>
        /// Recorded so Dispose can detach them; only buttons present when a handler is added
        /// receive it.
        /// </summary>
        List<EventHandler<RoutedEventArgs>> mClickEventHandlers = new List<EventHandler<RoutedEventArgs>>();
        List<EventHandler<RoutedEventArgs>> mIsCheckedChangedEventHandlers = new List<EventHandler<RoutedEventArgs>>();
        readonly List<RadioButton> mRadioButtons = new List<RadioButton>();
        readonly EventExceptionsCatcher mEventExceptionsCatcher = new EventExceptionsCatcher();

        internal RadioButtonGroup(string groupName, List<string> texts, TextTrimming textTrimming)
        {
            CreateRadioButtonsFromTexts(groupName, texts, textTrimming);
        }

        internal RadioButtonGroup(string groupName, List<string> texts, List<string> tooltips, TextTrimming textTrimming)
        {
            CreateRadioButtonsFromTexts(groupName, texts, textTrimming);

            // Tooltips pair with buttons by index, so this list must not be longer than texts; a
            // shorter list leaves the remaining buttons without a tooltip.
            for (int i = 0; i < tooltips.Count; i++)
            {
                ToolTip.SetTip(mRadioButtons[i], tooltips[i]);
            }
        }

        internal RadioButtonGroup(string groupName, List<string> texts, List<IImage> images)
        {
            CreateRadioButtonsFromTextsAndImages(groupName, texts, images);
        }

        public void Dispose()
        {
            foreach (EventHandler<RoutedEventArgs> eventHandler in mClickEventHandlers)
            {
                foreach (RadioButton radioButton in mRadioButtons)
                {
                    mEventExceptionsCatcher.UnsetClickEvent(radioButton, eventHandler);
                }
            }

            foreach (EventHandler<RoutedEventArgs> eventHandler in mIsCheckedChangedEventHandlers)
            {
                foreach (RadioButton radioButton in mRadioButtons)
                {
                    mEventExceptionsCatcher.UnsetIsCheckedChangedEvent(radioButton, eventHandler);
                }
            }
        }

        public string GetCheckedRadioButtonText()
        {
            RadioButton chekedRadioButton = GetCheckedRadioButton();

            // Content other than a TextBlock or Panel yields an empty string, while a Panel with
            // no TextBlock descendant yields null.
            if (chekedRadioButton.Content is TextBlock textBlock)
            {
                return textBlock.Text;
            }
            else if (chekedRadioButton.Content is Panel panel)
            {
                return panel.FindDescendantOfType<TextBlock>()?.Text;
            }
            else
            {
                return string.Empty;
            }
        }

        public int GetCheckedRadioButtonIndex()
        {
            for (int i = 0; i < mRadioButtons.Count; i++)
            {
                if ((bool)mRadioButtons[i].IsChecked)
                {
                    return i;
                }
            }

            // Falls back to 0 when no button is checked; for example, in a three-button group
            // where none is checked, 0 is returned as if the first were checked.
            return 0;
        }

        public void CheckRadioButton(int index)
        {
            // The index must be within the list; the shared group name unchecks the previously
            // checked button.
            mRadioButtons[index].IsChecked = true;
        }

        public void CheckRadioButton(string text)
        {
            RadioButton radioButton = GetRadioButton(text);
            // Unknown text leaves the current selection unchanged.
            if (radioButton == null) return;

            radioButton.IsChecked = true;
        }

        public RadioButton GetRadioButton(string text)
        {
            foreach (RadioButton radioButton in mRadioButtons)
            {
                // Returns the first match, so with duplicate texts only the earliest button is
                // found; buttons with other content never match.
                if (radioButton.Content is TextBlock textBlock)
                {
                    if (textBlock.Text == text) return radioButton;
                }
                else if (radioButton.Content is Panel panel)
                {
                    if (panel.FindDescendantOfType<TextBlock>()?.Text == text) return radioButton;
                }
            }

            return null;
        }

        public void AddClickEvent(EventHandler<RoutedEventArgs> eventHandler)
        {
            mClickEventHandlers.Add(eventHandler);
            foreach (RadioButton radioButton in mRadioButtons)
            {
                mEventExceptionsCatcher.SetClickEvent(radioButton, eventHandler);
            }
        }

        public void AddIsCheckedChangedEvent(EventHandler<RoutedEventArgs> eventHandler)
        {
            mIsCheckedChangedEventHandlers.Add(eventHandler);
            foreach (RadioButton radioButton in mRadioButtons)
            {
                mEventExceptionsCatcher.SetIsCheckedChangedEvent(radioButton, eventHandler);
            }
        }

        private void CreateRadioButtonsFromTexts(string groupName, List<string> texts, TextTrimming textTrimming)
        {
            // With no texts, no button is created and none is checked, which also avoids indexing
            // an empty list below.
            if (texts.Count == 0) return;

            foreach (string text in texts)
            {
                RadioButton radioButton = ControlBuilder.Buttons.CreateRadioButton(text, textTrimming);
                radioButton.GroupName = groupName;
                mRadioButtons.Add(radioButton);
            }

            mRadioButtons[0].IsChecked = true;
        }

        private void CreateRadioButtonsFromTextsAndImages(string groupName, List<string> texts, List<IImage> images)
        {
            if (texts.Count == 0) return;

            for (int i = 0; i < texts.Count; i++)
            {
                // Images pair with texts by index, so images needs at least as many entries as
                // texts.
                RadioButton radioButton = ControlBuilder.Buttons.CreateRadioButton(texts[i], images[i]);
                radioButton.GroupName = groupName;
                mRadioButtons.Add(radioButton);
            }

            mRadioButtons[0].IsChecked = true;
        }

        private RadioButton GetCheckedRadioButton()
        {
            // Relies on the index fallback, so with nothing checked this returns the first button.
            return mRadioButtons[GetCheckedRadioButtonIndex()];
        }
    }
}
