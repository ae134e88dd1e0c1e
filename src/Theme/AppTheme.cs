/*
 * Sets up the application's visual theme at startup and swaps between the light and dark palettes
 * at runtime. Initialize picks a theme from an explicit flag or from the saved config and
 * registers the Inter font. It then adds the color dictionary, the shared brushes and every
 * control style to Application.Current.Styles in that order, passing each step to the trace span
 * with a label. SwitchTheme later replaces only Styles[0], which is where the color include sits
 * when the collection starts empty. It then re-applies the side bar colors, notifies listeners,
 * saves the choice and invalidates every open desktop window. CurrentTheme and the listener list
 * are static and shared by every caller.
 */
using System;
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Styling;

using Avalonia.Fonts.Inter;

using PlasticGui;

namespace AppUiFramework.Theme
{
    public static class AppTheme
    {
        /// <summary>
        /// Only two palettes exist. ThemeNameConfig stores a member's ToString text and parses it
        /// back, so renaming a member changes the saved value, and configs holding the old text
        /// fall back to Light.
        /// </summary>
        public enum Name
        {
            Light,
            Dark
        }

        /// <summary>
        /// Set by both Initialize and SwitchTheme. Before either runs, it holds default(Name),
        /// which is Light because Light is the first member.
        /// </summary>
        public static Name CurrentTheme { get; private set; }

        /// <summary>
        /// Called after SwitchTheme and after SwitchSideBarTheme. After SwitchSideBarTheme it
        /// receives the unchanged application theme, so a listener cannot tell from the argument
        /// which of the two happened.
        /// </summary>
        public interface IChangeListener
        {
            void OnAppThemeChanged(Name theme);
        }

        /// <summary>
        /// A listener stays in the static list until it is removed. Adding the same one twice makes
        /// it receive each notification twice.
        /// </summary>
        public static void AddChangeListener(IChangeListener listener)
        {
            mThemeChangedListeners.Add(listener);
        }

        /// <summary>
        /// List.Remove drops only the first matching entry and does nothing when the listener is
        /// not registered.
        /// </summary>
        public static void RemoveChangeListener(IChangeListener listener)
        {
            mThemeChangedListeners.Remove(listener);
        }

        /// <summary>
        /// An explicit argument wins over the stored setting: true gives Dark, false gives Light,
        /// and only null reads the config file. Nothing is saved on this path, so an override does
        /// not replace the stored choice.
        /// </summary>
        public static void Initialize(bool? useDarkThemeArg, TraceTimer.Span timeTrace)
        {
            if (useDarkThemeArg.HasValue)
                Initialize(useDarkThemeArg.Value ? Name.Dark : Name.Light, timeTrace);
            else
                Initialize(ThemeNameConfig.Load(PlasticGuiConfig.GetConfigFile()), timeTrace);
        }

        /// <summary>
        /// Must run before SwitchTheme, which assigns Styles[0] and would throw on an empty
        /// collection. The color include is added first so that, when Styles starts empty, it lands
        /// at index 0 where SwitchTheme replaces it. Unlike SwitchTheme, this method applies no
        /// side bar theme.
        /// </summary>
        static void Initialize(Name theme, TraceTimer.Span timeTrace)
        {
            timeTrace.Add("Load Inter font", () =>
            {
                FontManager.Current.AddFontCollection(new InterFontCollection());
            });

            timeTrace.Add("Load Colors", () =>
            {
                Application.Current.Styles.Add(GetColors(theme));
            });

            // Brushes are added once and are not reloaded on a switch; only the color include is
            // ever replaced.
            timeTrace.Add("Load Brushes", () =>
            {
                Application.Current.Styles.Add(GetBrushes());
            });

            // Each style gets its own trace entry labelled with its relative Source, for example
            // "Load style /theme/controls/Button.axaml". The foreach variable is a fresh capture
            // on each pass, so each lambda adds its own include.
            foreach (StyleInclude styleInclude in GetStyles())
            {
                timeTrace.Add(string.Format("Load style {0}", styleInclude.Source),
                    () =>
                {
                    Application.Current.Styles.Add(styleInclude);
                });
            }

            // The theme is recorded only after all styles are in place. RequestedThemeVariant then
            // selects Avalonia's matching variant for resources keyed by ThemeVariant.
            CurrentTheme = theme;
            Application.Current.RequestedThemeVariant =
                theme == Name.Dark ? ThemeVariant.Dark : ThemeVariant.Light;

            // Diff and merge colors live outside the Avalonia styles, so they are reset from the
            // theme defaults in a separate step.
            DiffMergeColorThemeSetter.SetColorTheme(theme);
        }

        /// <summary>
        /// Only the palette at Styles[0] is swapped; the brush and control style includes added by
        /// Initialize are kept as they are. The order below matters: listeners run after the
        /// palette, variant, diff colors and side bar are all updated.
        /// </summary>
        public static void SwitchTheme(Name theme)
        {
            Application.Current.Styles[0] = GetColors(theme);

            CurrentTheme = theme;
            Application.Current.RequestedThemeVariant =
                theme == Name.Dark ? ThemeVariant.Dark : ThemeVariant.Light;
            DiffMergeColorThemeSetter.SetColorTheme(theme);

            // Re-applies the side bar theme that is already chosen. SideBarTheme writes colors
            // directly into existing brushes, and its Default branch copies from ThemeColors,
            // which now resolves against the new palette. Skipping this would leave the side bar
            // brushes holding the colors last written into them.
            SideBarTheme.SwitchSideBarTheme(SideBarTheme.CurrentTheme);

            // Listeners run synchronously in registration order, before the choice is saved and
            // the windows are invalidated. Adding or removing a listener from inside the callback
            // changes the list during enumeration and throws InvalidOperationException.
            foreach (var listener in mThemeChangedListeners)
                listener.OnAppThemeChanged(theme);

            // Persisted on every switch unless the config file path is null, in which case Save
            // does nothing.
            ThemeNameConfig.Save(PlasticGuiConfig.GetConfigFile(), theme);

            // Forces the open windows to redraw with the new resources.
            InvalidateVisualTreeForAllWindows();
        }

        /// <summary>
        /// Changes only the side bar palette; the application theme, the stored config and the
        /// windows are left untouched. Listeners are still notified, with the current application
        /// theme as the argument.
        /// </summary>
        public static void SwitchSideBarTheme(SideBarTheme.SideBarThemeName theme)
        {
            SideBarTheme.SwitchSideBarTheme(theme);

            foreach (var listener in mThemeChangedListeners)
                listener.OnAppThemeChanged(CurrentTheme);
        }

        /// <summary>
        /// Each call builds a new StyleInclude for DarkColors.axaml or LightColors.axaml; no
        /// include is cached between calls.
        /// </summary>
        static StyleInclude GetColors(Name theme)
        {
            string colorFile = theme == Name.Dark ?
                DARK_COLORS_RELATIVE_PATH : LIGHT_COLORS_RELATIVE_PATH;
            return LoadAppFrameworkStyle(colorFile);
        }

        static StyleInclude GetBrushes()
        {
            return LoadAppFrameworkStyle(BRUSHES_RELATIVE_PATH);
        }

        /// <summary>
        /// The order of this list is the order in which Initialize adds the includes to
        /// Application.Current.Styles.
        /// </summary>
        static List<StyleInclude> GetStyles()
        {
            return new List<StyleInclude>
            {
                LoadAppFrameworkStyle(BASE_STYLE_RELATIVE_PATH),
                LoadAppFrameworkStyle(FOCUS_ADORNER_RELATIVE_PATH),
                LoadAppFrameworkStyle(DATA_VALIDATION_ERRORS_RELATIVE_PATH),
                LoadAppFrameworkStyle(SCROLL_VIEWER_RELATIVE_PATH),
                LoadAppFrameworkStyle(ITEMS_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(WINDOW_RELATIVE_PATH),
                LoadAppFrameworkStyle(TEXT_BLOCK_RELATIVE_PATH),
                LoadAppFrameworkStyle(SELECTABLE_TEXT_BLOCK_RELATIVE_PATH),
                LoadAppFrameworkStyle(BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(FILTER_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(LINK_LABEL_RELATIVE_PATH),
                LoadAppFrameworkStyle(LIST_BOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(LIST_BOX_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(TOGGLE_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(BUTTON_GROUP_RELATIVE_PATH),
                LoadAppFrameworkStyle(TEXT_BOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(DROPDOWN_TEXTBOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(EXPANDER_RELATIVE_PATH),
                LoadAppFrameworkStyle(EXPANDER_LINK_RELATIVE_PATH),
                LoadAppFrameworkStyle(CHECK_BOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(TAB_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(TAB_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(CONTENT_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(USER_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(COMBO_BOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(POPUP_ROOT_RELATIVE_PATH),
                LoadAppFrameworkStyle(COMBO_BOX_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(TOOL_TIP_RELATIVE_PATH),
                LoadAppFrameworkStyle(SEPARATOR_RELATIVE_PATH),
                LoadAppFrameworkStyle(CONTEXT_MENU_RELATIVE_PATH),
                LoadAppFrameworkStyle(MENU_FLYOUT_PRESENTER_RELATIVE_PATH),
                LoadAppFrameworkStyle(MENU_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(TOGGLE_SWITCH_RELATIVE_PATH),
                LoadAppFrameworkStyle(GRID_SPLITTER_RELATIVE_PATH),
                LoadAppFrameworkStyle(SCROLL_BAR_RELATIVE_PATH),
                LoadAppFrameworkStyle(RADIO_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(SPLIT_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(SPLIT_VIEW_RELATIVE_PATH),
                LoadAppFrameworkStyle(TREEDATAGRID_RELATIVE_PATH),
                LoadAppFrameworkStyle(TABSTRIP_RELATIVE_PATH),
                LoadAppFrameworkStyle(TABSTRIPITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(PROGRESS_BAR_RELATIVE_PATH),
                LoadAppFrameworkStyle(SLIDER_RELATIVE_PATH),
                LoadAppFrameworkStyle(SIDE_BAR_THEME_RELATIVE_PATH),
                LoadAppFrameworkStyle(SIDE_BAR_RELATIVE_PATH),
                LoadAppFrameworkStyle(SIDE_BAR_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(SIDE_BAR_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(SIDE_BAR_TOGGLE_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(CALENDAR_DAY_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(CALENDAR_DATE_PICKER_RELATIVE_PATH),
                LoadAppFrameworkStyle(CALENDAR_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(CALENDAR_RELATIVE_PATH),
                LoadAppFrameworkStyle(CALENDAR_ITEM_RELATIVE_PATH),
                LoadAppFrameworkStyle(REPEAT_BUTTON_RELATIVE_PATH),
                LoadAppFrameworkStyle(RICHTEXTBOX_RELATIVE_PATH),
                LoadAppFrameworkStyle(NUMERICUPDOWN_RELATIVE_PATH),
                LoadAppFrameworkStyle(NOTIFICATION_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(PATH_ICON_RELATIVE_PATH),
                LoadAppFrameworkStyle(BUTTON_SPINNER_RELATIVE_PATH),
                LoadAppFrameworkStyle(FLYOUT_PRESENTER_RELATIVE_PATH),
                LoadAppFrameworkStyle(WINDOW_NOTIFICATION_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(SCROLL_LESS_FLYOUT_PRESENTER_RELATIVE_PATH),
                LoadAppFrameworkStyle(SELECTABLE_TEXT_BLOCK_RELATIVE_PATH),
                LoadAppFrameworkStyle(COLORPICKER_RELATIVE_PATH),
                LoadAppFrameworkStyle(COLORVIEW_RELATIVE_PATH),
                LoadAppFrameworkStyle(COLOR_PREVIEWER_RELATIVE_PATH),
                LoadAppFrameworkStyle(COLOR_SLIDER_RELATIVE_PATH),
                LoadAppFrameworkStyle(COLOR_SPECTRUM_RELATIVE_PATH),
                LoadAppFrameworkStyle(TEXTEDITOR_RELATIVE_PATH),
                LoadAppFrameworkStyle(TEXT_AREA_RELATIVE_PATH),
                LoadAppFrameworkStyle(COMPLETION_TIP_CONTENT_CONTROL_RELATIVE_PATH),
                LoadAppFrameworkStyle(COMPLETION_LIST_RELATIVE_PATH),
                LoadAppFrameworkStyle(INSIGHT_WINDOW_RELATIVE_PATH),
                LoadAppFrameworkStyle(SEARCH_PANEL_RELATIVE_PATH),
                LoadAppFrameworkStyle(MERGE_REQUEST_WINDOW_RESOURCES_RELATIVE_PATH),
                LoadAppFrameworkStyle(DIALOG_OVERLAY_POPUP_HOST_RELATIVE_PATH),
                LoadAppFrameworkStyle(DIALOG_HOST_RELATIVE_PATH)
            };
        }

        static StyleInclude LoadAppFrameworkStyle(string relativePath)
        {
            return LoadStyle(APP_FRAMEWORK_URI, THEME_FOLDER_SLASHED + relativePath);
        }

        /// <summary>
        /// The relative Source is resolved against the base URI given to the StyleInclude
        /// constructor. A malformed base string makes the Uri constructor throw UriFormatException.
        /// </summary>
        static StyleInclude LoadStyle(string baseUri, string relativeUri)
        {
            return new StyleInclude(new Uri(baseUri))
            {
                Source = new Uri(relativeUri, UriKind.Relative)
            };
        }

        /// <summary>
        /// Only the classic desktop lifetime exposes a window list; under any other lifetime,
        /// invalidation is skipped.
        /// </summary>
        static void InvalidateVisualTreeForAllWindows()
        {
            if (Application.Current.ApplicationLifetime is
                IClassicDesktopStyleApplicationLifetime desktop)
            {
                foreach (Window window in desktop.Windows)
                    window.InvalidateVisualTree();
            }
        }

        /// <summary>
        /// Reads and writes the theme name as plain text through GeneralSettings.
        /// </summary>
        static class ThemeNameConfig
        {
            internal static Name Load(string configFile)
            {
                // No config file means there is no stored choice, so the light theme is used.
                if (configFile == null)
                    return Name.Light;

                Name themeName;
                // The TryParse result is ignored. If the stored text is missing or is not a
                // case-sensitive match (for example "dark"), themeName keeps its default value,
                // Light.
                Enum.TryParse<Name>(
                    GeneralSettings.GetColorTheme(configFile),
                    out themeName);

                return themeName;
            }

            /// <summary>
            /// Writes "Light" or "Dark", the exact text that Load parses back.
            /// </summary>
            internal static void Save(string configFile, Name themeName)
            {
                if (configFile == null)
                    return;

                GeneralSettings.SaveColorTheme(
                    configFile,
                    themeName.ToString());
            }
        }

        /// <summary>
        /// Static and shared by every caller; nothing in this code locks it.
        /// </summary>
        static List<IChangeListener> mThemeChangedListeners =
            new List<IChangeListener>();

        /// <summary>
        /// avares is Avalonia's scheme for resources embedded in an assembly. This base is combined
        /// with every relative path below.
        /// </summary>
        const string APP_FRAMEWORK_URI = "avares://appuiframework";
        /// <summary>
        /// The leading slash roots the path at the top of that assembly's resources. The trailing
        /// slash lets file paths be appended directly.
        /// </summary>
        const string THEME_FOLDER_SLASHED = "/theme/";

        /// <summary>
        /// Only one of the two color files is loaded at a time, and SwitchTheme swaps between them.
        /// </summary>
        const string DARK_COLORS_RELATIVE_PATH = "DarkColors.axaml";
        const string LIGHT_COLORS_RELATIVE_PATH = "LightColors.axaml";
        /// <summary>
        /// A single brush file serves both palettes.
        /// </summary>
        const string BRUSHES_RELATIVE_PATH = "Brushes.axaml";

        /// <summary>
        /// Each control style path below is relative to the theme folder and is loaded through
        /// GetStyles.
        /// </summary>
        const string BASE_STYLE_RELATIVE_PATH = "controls/BaseStyle.axaml";
        const string FOCUS_ADORNER_RELATIVE_PATH = "controls/FocusAdorner.axaml";
        const string DATA_VALIDATION_ERRORS_RELATIVE_PATH = "controls/DataValidationErrors.axaml";
        const string SCROLL_VIEWER_RELATIVE_PATH = "controls/ScrollViewer.axaml";
        const string ITEMS_CONTROL_RELATIVE_PATH = "controls/ItemsControl.axaml";
        const string WINDOW_RELATIVE_PATH = "controls/Window.axaml";
        const string TEXT_BLOCK_RELATIVE_PATH = "controls/TextBlock.axaml";
        const string SELECTABLE_TEXT_BLOCK_RELATIVE_PATH = "controls/SelectableTextBlock.axaml";
        const string BUTTON_RELATIVE_PATH = "controls/Button.axaml";
        const string FILTER_BUTTON_RELATIVE_PATH = "controls/FilterButton.axaml";
        const string LINK_LABEL_RELATIVE_PATH = "controls/LinkLabel.axaml";
        const string LIST_BOX_RELATIVE_PATH = "controls/ListBox.axaml";
        const string LIST_BOX_ITEM_RELATIVE_PATH = "controls/ListBoxItem.axaml";
        const string TOGGLE_BUTTON_RELATIVE_PATH = "controls/ToggleButton.axaml";
        const string BUTTON_GROUP_RELATIVE_PATH = "controls/ButtonGroup.axaml";
        const string TEXT_BOX_RELATIVE_PATH = "controls/TextBox.axaml";
        const string DROPDOWN_TEXTBOX_RELATIVE_PATH = "controls/DropDownTextBox.axaml";
        const string EXPANDER_RELATIVE_PATH = "controls/Expander.axaml";
        const string EXPANDER_LINK_RELATIVE_PATH = "controls/ExpanderLink.axaml";
        const string CHECK_BOX_RELATIVE_PATH = "controls/CheckBox.axaml";
        const string TAB_CONTROL_RELATIVE_PATH = "controls/TabControl.axaml";
        const string TAB_ITEM_RELATIVE_PATH = "controls/TabItem.axaml";
        const string CONTENT_CONTROL_RELATIVE_PATH = "controls/ContentControl.axaml";
        const string USER_CONTROL_RELATIVE_PATH = "controls/UserControl.axaml";
        const string COMBO_BOX_RELATIVE_PATH = "controls/ComboBox.axaml";
        const string POPUP_ROOT_RELATIVE_PATH = "controls/PopupRoot.axaml";
        const string COMBO_BOX_ITEM_RELATIVE_PATH = "controls/ComboBoxItem.axaml";
        const string TOOL_TIP_RELATIVE_PATH = "controls/ToolTip.axaml";
        const string SEPARATOR_RELATIVE_PATH = "controls/Separator.axaml";
        const string CONTEXT_MENU_RELATIVE_PATH = "controls/ContextMenu.axaml";
        const string MENU_FLYOUT_PRESENTER_RELATIVE_PATH = "controls/MenuFlyoutPresenter.axaml";
        const string MENU_ITEM_RELATIVE_PATH = "controls/MenuItem.axaml";
        const string TOGGLE_SWITCH_RELATIVE_PATH = "controls/ToggleSwitch.axaml";
        const string GRID_SPLITTER_RELATIVE_PATH = "controls/GridSplitter.axaml";
        const string SCROLL_BAR_RELATIVE_PATH = "controls/ScrollBar.axaml";
        const string RADIO_BUTTON_RELATIVE_PATH = "controls/RadioButton.axaml";
        const string SPLIT_BUTTON_RELATIVE_PATH = "controls/SplitButton.axaml";
        const string SPLIT_VIEW_RELATIVE_PATH = "controls/SplitView.axaml";
        const string TREEDATAGRID_RELATIVE_PATH = "controls/TreeDataGrid.axaml";
        const string TABSTRIP_RELATIVE_PATH = "controls/TabStrip.axaml";
        const string TABSTRIPITEM_RELATIVE_PATH = "controls/TabStripItem.axaml";
        const string PROGRESS_BAR_RELATIVE_PATH = "controls/ProgressBar.axaml";
        const string SLIDER_RELATIVE_PATH = "controls/Slider.axaml";
        const string SIDE_BAR_THEME_RELATIVE_PATH = "controls/SideBarTheme.axaml";
        const string SIDE_BAR_RELATIVE_PATH = "controls/SideBar.axaml";
        const string SIDE_BAR_ITEM_RELATIVE_PATH = "controls/SideBarItem.axaml";
        const string SIDE_BAR_BUTTON_RELATIVE_PATH = "controls/SideBarButton.axaml";
        const string SIDE_BAR_TOGGLE_BUTTON_RELATIVE_PATH = "controls/SideBarToggleButton.axaml";
        const string CALENDAR_DAY_BUTTON_RELATIVE_PATH = "controls/CalendarDayButton.axaml";
        const string CALENDAR_DATE_PICKER_RELATIVE_PATH = "controls/CalendarDatePicker.axaml";
        const string CALENDAR_BUTTON_RELATIVE_PATH = "controls/CalendarButton.axaml";
        const string CALENDAR_RELATIVE_PATH = "controls/Calendar.axaml";
        const string CALENDAR_ITEM_RELATIVE_PATH = "controls/CalendarItem.axaml";
        const string REPEAT_BUTTON_RELATIVE_PATH = "controls/RepeatButton.axaml";
        const string RICHTEXTBOX_RELATIVE_PATH = "controls/RichTextBox.axaml";
        const string NUMERICUPDOWN_RELATIVE_PATH = "controls/NumericUpDown.axaml";
        const string NOTIFICATION_CONTROL_RELATIVE_PATH = "controls/NotificationControl.axaml";
        const string PATH_ICON_RELATIVE_PATH = "controls/PathIcon.axaml";
        const string BUTTON_SPINNER_RELATIVE_PATH = "controls/ButtonSpinner.axaml";
        const string FLYOUT_PRESENTER_RELATIVE_PATH = "controls/FlyoutPresenter.axaml";
        const string WINDOW_NOTIFICATION_CONTROL_RELATIVE_PATH = "controls/WindowNotificationControl.axaml";
        const string SCROLL_LESS_FLYOUT_PRESENTER_RELATIVE_PATH = "controls/ScrollLessFlyoutPresenter.axaml";
        const string COLORPICKER_RELATIVE_PATH = "controls/ColorPicker.axaml";
        const string COLORVIEW_RELATIVE_PATH = "controls/ColorView.axaml";
        const string COLOR_PREVIEWER_RELATIVE_PATH = "controls/ColorPreviewer.axaml";
        const string COLOR_SLIDER_RELATIVE_PATH = "controls/ColorSlider.axaml";
        const string COLOR_SPECTRUM_RELATIVE_PATH = "controls/ColorSpectrum.axaml";
        const string TEXTEDITOR_RELATIVE_PATH = "controls/TextEditor.axaml";
        const string TEXT_AREA_RELATIVE_PATH = "controls/TextArea.axaml";
        const string COMPLETION_TIP_CONTENT_CONTROL_RELATIVE_PATH = "controls/CompletionTipContentControl.axaml";
        const string COMPLETION_LIST_RELATIVE_PATH = "controls/CompletionList.axaml";
        const string INSIGHT_WINDOW_RELATIVE_PATH = "controls/InsightWindow.axaml";
        const string SEARCH_PANEL_RELATIVE_PATH = "controls/SearchPanel.axaml";
        const string MERGE_REQUEST_WINDOW_RESOURCES_RELATIVE_PATH = "controls/MergeRequestWindowStyles.axaml";
        const string DIALOG_OVERLAY_POPUP_HOST_RELATIVE_PATH = "controls/DialogOverlayPopupHost.axaml";
        const string DIALOG_HOST_RELATIVE_PATH = "controls/DialogHost.axaml";
    }
}
