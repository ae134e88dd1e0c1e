/*
 * Creates buttons, radio buttons, toggle, drop-down, split and flyout buttons, choosing their look
 * mostly by adding style-class strings from the nested Classes list. Most factories start from
 * CreateButton() or CreateButton(text) and layer content, padding and classes on top, so
 * CreateSmallPrimaryButton is CreateSmallButton plus the primary class. Image content goes through
 * one of two helpers: CreateButtonImage sizes the image square and masks it with the button brush,
 * while CreateSmallButtonImage fixes it at 12 pixels with no mask. The helpers at the end add or
 * remove classes on existing buttons and refresh a toggle button's image for its checked state.
 */
using System.Collections.Generic;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;

using AppUiFramework.Controls;

using DropDownButton = AppUiFramework.Controls.DropDownButton;

namespace AppUiFramework
{
    public static partial class ControlBuilder
    {
        public static class Buttons
        {
            /// <summary>
            /// Public sizing values in pixels: a minimum width for dialog buttons and a width for
            /// flat buttons.
            /// </summary>
            public const int DIALOG_BUTTONS_MIN_WIDTH = 100;
            public const int FLAT_BUTTON_WIDTH = 32;

            /// <summary>
            /// Style-class names added to controls' Classes; a style selector must use the exact
            /// same string to match, so renaming one breaks that match. Only Primary and Danger are
            /// public, the rest are internal to this assembly.
            /// </summary>
            public class Classes
            {
                public const string Primary = "primary";
                public const string Danger = "danger";
                internal const string Flat = "flat";
                internal const string DropDown = "dropDown";
                internal const string LinkLabel = "linkLabel";
                internal const string Underline = "underline";
                internal const string Link = "link";
                internal const string SignInWithUnity = "signInWithUnity";
                internal const string SignInWithGoogle = "signInWithGoogle";
                internal const string SignInWithProvider = "signInWithProvider";
                internal const string SignInWithEmail = "signInWithEmail";
                internal const string FlyoutButton = "flyoutButton";
                internal const string Card = "card";
                internal const string TextBoxEmbedded = "textBoxEmbedded";
                internal const string Rounded = "rounded";
                internal const string TextAltBrushForeground = "textAltBrushForeground";
            }

            /// <summary>
            /// Base for most Button factories here; CreateButton(text, image) builds its Button
            /// directly instead, so a default added here would not reach it.
            /// </summary>
            public static Button CreateButton()
            {
                Button result = new Button();
                return result;
            }

            /// <summary>
            /// Lays out image and text side by side, 5 pixels apart. With bRightAlignImage true the
            /// text comes first and the image after it; otherwise the image is first. The image is
            /// masked with the button brush and sized imageSize square, 18 by default.
            /// </summary>
            public static Button CreateImageAndTextButton(IImage image, string text, double imageSize = Images.ButtonImageSize, bool bRightAlignImage = false)
            {
                Button result = CreateButton();

                StackPanel panel = new StackPanel()
                {
                    Spacing = 5,
                    Orientation = Orientation.Horizontal
                };

                Image buttonImage = CreateButtonImage(image, imageSize);

                TextBlock textBlock = new TextBlock() { Text = text, VerticalAlignment = VerticalAlignment.Center };

                // The list order is the left-to-right order inside the horizontal StackPanel.
                panel.Children.AddRange(bRightAlignImage ?
                    new List<Control>() { textBlock , buttonImage } :
                    new List<Control>() { buttonImage , textBlock }
                );

                result.Content = panel;
                // Centering both ways keeps the panel in the middle when the button is larger than
                // its content.
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.HorizontalContentAlignment = HorizontalAlignment.Center;
                return result;
            }

            /// <summary>
            /// Base for the primary, danger, flat-text, link-label and underline variants, which
            /// only add classes to the button it returns.
            /// </summary>
            public static Button CreateButton(string text)
            {
                Button result = CreateButton();
                result.Content = text;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.HorizontalContentAlignment = HorizontalAlignment.Center;
                return result;
            }

            public static Button CreatePrimaryButton(string text)
            {
                Button result = CreateButton(text);
                result.Classes.Add(Classes.Primary);
                return result;
            }

            public static Button CreateDangerButton(string text)
            {
                Button result = CreateButton(text);

                result.Classes.Add(Classes.Danger);

                return result;
            }


            /// <summary>
            /// CreateSmallButton's 12-pixel unmasked image and tooltip, plus the primary class.
            /// </summary>
            public static Button CreateSmallPrimaryButton(IImage image, string tooltip)
            {
                Button result = CreateSmallButton(image, tooltip);
                result.Classes.Add(Classes.Primary);
                return result;
            }


            /// <summary>
            /// Starts from the flat button, stretches it across its slot with content aligned left,
            /// and zeroes border thickness and corner radius so the button has no outline or
            /// rounding of its own.
            /// </summary>
            public static Button CreateComboBoxItemButton()
            {
                Button result = CreateFlatButton();
                result.HorizontalAlignment = HorizontalAlignment.Stretch;
                result.HorizontalContentAlignment = HorizontalAlignment.Left;
                result.BorderThickness = new Avalonia.Thickness(0);
                result.CornerRadius = new CornerRadius(0);
                return result;
            }

            public static Button CreateImageAndTextFlatButton(IImage image, string text)
            {
                Button result = CreateImageAndTextButton(image, text);
                result.Classes.Add(Classes.Flat);
                return result;
            }

            /// <summary>
            /// Resolves to CreateButton(IImage, string), so the button gets the 18-pixel masked
            /// image, 10/6 padding and the tooltip before the flat class is added.
            /// </summary>
            public static Button CreateFlatButton(IImage image, string tooltip)
            {
                Button result = CreateButton(image, tooltip);
                result.Classes.Add(Classes.Flat);
                return result;
            }

            public static Button CreateFlatButton()
            {
                Button result = CreateButton();
                result.Classes.Add(Classes.Flat);
                return result;
            }

            public static Button CreateFlatButton(string text)
            {
                Button result = CreateButton(text);
                result.Classes.Add(Classes.Flat);
                return result;
            }

            /// <summary>
            /// Unlike CreateFlatButton(image, tooltip), this sets no padding and no tooltip: it
            /// adds only the masked 18-pixel image and the flat class.
            /// </summary>
            public static Button CreateFlatButton(IImage image)
            {
                Button result = CreateButton();
                result.Classes.Add(Classes.Flat);
                result.Content = CreateButtonImage(image);
                return result;
            }

            public static Button CreateSmallFlatButton(IImage image, string tooltip)
            {
                Button result = CreateSmallButton(image, tooltip);
                result.Classes.Add(Classes.Flat);
                return result;
            }

            /// <summary>
            /// Uses the 12-pixel unmasked image with the text centered vertically 5 pixels after
            /// it. MinHeight is cleared so that 15 horizontal and 8 vertical padding decide the
            /// size, and the rounded class is added for the theme.
            /// </summary>
            public static Button CreateRoundedButton(IImage image, string text)
            {
                TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
                textBlock.VerticalAlignment = VerticalAlignment.Center;

                Image buttonImage = CreateSmallButtonImage(image);

                StackPanel panel = new StackPanel()
                {
                    Orientation = Orientation.Horizontal,
                    Spacing = 5
                };

                panel.Children.Add(buttonImage);
                panel.Children.Add(textBlock);

                Button result = CreateButton();
                result.Content = panel;
                result.MinHeight = 0;
                result.Padding = new Thickness(15, 8);
                result.Classes.Add(Classes.Rounded);

                return result;
            }

            public static Button CreateSmallLinkButton(IImage image, string tooltip)
            {
                Button result = CreateSmallButton(image, tooltip);
                result.Classes.Add(Classes.Link);
                return result;
            }

            /// <summary>
            /// Passes TextTrimming.None, so long text is shown in full and never cut with an
            /// ellipsis.
            /// </summary>
            public static RadioButton CreateRadioButton(string text)
            {
                return CreateRadioButton(text, TextTrimming.None);
            }

            /// <summary>
            /// The content is a TextBlock rather than a string so the trimming mode can be set on
            /// it; trimming only has an effect when the radio button's width is constrained.
            /// </summary>
            public static RadioButton CreateRadioButton(string text, TextTrimming textTrimming)
            {
                RadioButton result = new RadioButton();
                TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
                textBlock.TextTrimming = textTrimming;
                result.Content = textBlock;
                return result;
            }

            /// <summary>
            /// The image comes from CreateButtonImage, so it is 18 pixels and masked with the
            /// button brush. The text's DefaultLeft margin puts 5 pixels between image and text.
            /// </summary>
            public static RadioButton CreateRadioButton(string text, IImage image)
            {
                StackPanel result = new StackPanel();
                result.Orientation = Orientation.Horizontal;
                TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
                textBlock.Margin = ControlBuilder.Margin.DefaultLeft;
                result.Children.Add(CreateButtonImage(image));
                result.Children.Add(textBlock);

                RadioButton radioButton = new RadioButton();
                radioButton.Content = result;

                return radioButton;
            }

            /// <summary>
            /// Has no content; callers supply Content, and the card class is there for the theme to
            /// match.
            /// </summary>
            public static RadioButton CreateCardRadioButton()
            {
                RadioButton result = new RadioButton();
                result.Classes.Add(Classes.Card);
                return result;
            }

            /// <summary>
            /// Every RadioButtonGroup overload forwards to a RadioButtonGroup constructor; the
            /// overloads without a trimming argument pass TextTrimming.None.
            /// </summary>
            public static RadioButtonGroup CreateRadioButtonGroup(
                string groupName,
                List<string> texts,
                List<string> tooltips)
            {
                return CreateRadioButtonGroup(groupName, texts, tooltips, TextTrimming.None);
            }

            public static RadioButtonGroup CreateRadioButtonGroup(
                string groupName,
                List<string> texts,
                List<string> tooltips,
                TextTrimming textTrimming)
            {
                return new RadioButtonGroup(groupName, texts, tooltips, textTrimming);
            }

            public static RadioButtonGroup CreateRadioButtonGroup(
                string groupName,
                List<string> texts,
                List<IImage> images)
            {
                return new RadioButtonGroup(groupName, texts, images);
            }

            public static RadioButtonGroup CreateRadioButtonGroup(string groupName, List<string> texts)
            {
                return CreateRadioButtonGroup(groupName, texts, TextTrimming.None);
            }

            public static RadioButtonGroup CreateRadioButtonGroup(string groupName, List<string> texts, TextTrimming textTrimming)
            {
                return new RadioButtonGroup(groupName, texts, textTrimming);
            }

            /// <summary>
            /// CreateButton(text, image) plus the primary class.
            /// </summary>
            public static Button CreatePrimaryButton(string text, IImage image)
            {
                Button result = CreateButton(text, image);
                result.Classes.Add(Classes.Primary);
                return result;
            }

            /// <summary>
            /// Builds a fresh Button instead of calling CreateButton(), and leaves content
            /// alignment and padding at their defaults; the icon-then-text layout comes from
            /// CreateButtonContent.
            /// </summary>
            public static Button CreateButton(string text, IImage image)
            {
                Button result = new Button();
                result.Content = CreateButtonContent(text, image);
                return result;
            }

            /// <summary>
            /// The text gets 7 pixels of margin on the left and 5 on the right. The icon is 16
            /// pixels, and its mask is switched from the button brush set by CreateButtonImage to
            /// the control background brush.
            /// </summary>
            public static Panel CreateButtonContent(string text, IImage image)
            {
                TextBlock textBlock = ControlBuilder.TextBlocks.CreateTextBlock(text);
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                textBlock.Margin = new Thickness(7, 0, 5, 0);

                Image buttonIcon = CreateButtonImage(image, Images.IconImageSize);
                buttonIcon.OpacityMask = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ControlBackgroundBrush);

                DockPanel panel = new DockPanel();
                panel.AddChildren(null, buttonIcon, textBlock);
                return panel;
            }

            /// <summary>
            /// Adds a tooltip to the image-only button from CreateButton(image, size); the size
            /// defaults to 18.
            /// </summary>
            public static Button CreateButton(IImage image, string tooltip, double imageSize = Images.ButtonImageSize)
            {
                Button result = CreateButton(image, imageSize);
                ToolTip.SetTip(result, tooltip);
                return result;
            }

            /// <summary>
            /// Same as CreateSmallButton(image), plus a tooltip.
            /// </summary>
            public static Button CreateSmallButton(IImage image, string tooltip)
            {
                Button result = CreateSmallButton(image);
                ToolTip.SetTip(result, tooltip);
                return result;
            }

            /// <summary>
            /// Image-only content with 10 horizontal and 6 vertical padding. With the default
            /// 18-pixel image, the content box comes to 38 wide (18+10+10) and 30 tall (18+6+6)
            /// before borders.
            /// </summary>
            public static Button CreateButton(IImage image, double imageSize = Images.ButtonImageSize)
            {
                Button result = CreateButton();
                result.Content = CreateButtonImage(image, imageSize);
                result.Padding = new Thickness(10, 6, 10, 6);
                return result;
            }

            /// <summary>
            /// Setting MinHeight to 0 lets the button shrink below any theme minimum. A 12-pixel
            /// image plus 5 padding on each side gives 22 by 22 before borders.
            /// </summary>
            public static Button CreateSmallButton(IImage image)
            {
                Button result = CreateButton();
                result.Content = CreateSmallButtonImage(image);
                result.MinHeight = 0;
                result.Padding = new Thickness(5, 5, 5, 5);
                return result;
            }

            /// <summary>
            /// Shows the text, attaches the menu as the ContextMenu and adds the dropDown class.
            /// The IDropDownMenu overload below instead hands its menu to the DropDownButton
            /// constructor.
            /// </summary>
            public static DropDownButton CreateDropDownButton(
                string text,
                ContextMenu dropDownMenu)
            {
                DropDownButton result = new DropDownButton();
                result.Content = text;
                result.ContextMenu = dropDownMenu;
                result.Classes.Add(Classes.DropDown);
                return result;
            }

            public static DropDownButton CreateDropDownButton(
                string text,
                DropDownButton.IDropDownMenu menu)
            {
                DropDownButton result = new DropDownButton(menu);
                result.Content = text;
                result.Classes.Add(Classes.DropDown);
                return result;
            }

            /// <summary>
            /// Image-only with the flat class and without dropDown. The int imageSize is widened to
            /// the double that CreateButtonImage takes.
            /// </summary>
            public static DropDownButton CreateFlatDropDownButton(
                IImage image,
                int imageSize,
                DropDownButton.IDropDownMenu menu)
            {
                DropDownButton result = new DropDownButton(menu);
                result.Content = CreateButtonImage(image, imageSize);
                result.Classes.Add(Classes.Flat);
                return result;
            }

            /// <summary>
            /// Of the flat drop-down factories here, only this one also adds dropDown. It attaches
            /// no menu, so callers must attach one afterwards.
            /// </summary>
            public static DropDownButton CreateFlatDropDownButton(string text)
            {
                DropDownButton result = new DropDownButton();
                result.Content = text;
                result.Classes.Add(Classes.Flat);
                result.Classes.Add(Classes.DropDown);
                return result;
            }

            public static DropDownButton CreateFlatDropDownButton(IImage image, ContextMenu dropDownMenu)
            {
                DropDownButton result = new DropDownButton();
                result.Content = CreateButtonImage(image);
                result.Classes.Add(Classes.Flat);
                result.ContextMenu = dropDownMenu;
                return result;
            }

            /// <summary>
            /// Sized like CreateSmallButton: MinHeight 0 and 5-pixel padding around a 12-pixel
            /// unmasked image, plus the flat class and the given ContextMenu.
            /// </summary>
            public static DropDownButton CreateSmallFlatDropDownButton(IImage image, ContextMenu dropDownMenu)
            {
                DropDownButton result = new DropDownButton();
                result.MinHeight = 0;
                result.Padding = new Thickness(5, 5, 5, 5);
                result.Content = CreateSmallButtonImage(image);
                result.Classes.Add(Classes.Flat);
                result.ContextMenu = dropDownMenu;
                return result;
            }

            /// <summary>
            /// Declared to return Button while building a DropDownButton, which compiles only
            /// because DropDownButton is a Button; callers must cast back to reach drop-down
            /// members.
            /// </summary>
            public static Button CreateTextBoxEmbeddedDropDownButton(
                IImage image,
                double imageSize,
                DropDownButton.IDropDownMenu menu)
            {
                DropDownButton result = new DropDownButton(menu);
                result.Content = CreateButtonImage(image, imageSize);
                result.Classes.Add(Classes.TextBoxEmbedded);
                return result;
            }

            public static ToggleButton CreateToggleButton(string text)
            {
                ToggleButton result = new ToggleButton();
                result.Content = text;
                return result;
            }

            /// <summary>
            /// The image is masked and 18 pixels, but unlike CreateButton(image) no padding is set,
            /// so the theme padding applies.
            /// </summary>
            public static ToggleButton CreateToggleButton(IImage image, string tooltip)
            {
                ToggleButton result = new ToggleButton();
                result.Content = CreateButtonImage(image);

                ToolTip.SetTip(result, tooltip);
                return result;
            }

            public static Button CreateLinkLabel(string text)
            {
                Button result = CreateButton(text);
                result.Classes.Add(Classes.LinkLabel);
                return result;
            }

            /// <summary>
            /// Accepts any content object, which the button's content presenter displays, and marks
            /// it with the linkLabel class.
            /// </summary>
            public static Button CreateLinkLabel(object content)
            {
                Button result = CreateButton();
                result.Content = content;
                result.Classes.Add(Classes.LinkLabel);
                return result;
            }

            /// <summary>
            /// Keeps linkLabel and adds underline, so selectors written for link labels still match
            /// and an underline selector can add to them.
            /// </summary>
            public static Button CreateUnderlineLinkLabel(string text)
            {
                Button result = CreateButton(text);
                result.Classes.Add(Classes.LinkLabel);
                result.Classes.Add(Classes.Underline);
                return result;
            }

            /// <summary>
            /// Every image built here is square, size by size (18 by default), and its opacity mask
            /// is the button brush, so the image's visible alpha follows that brush's alpha.
            /// </summary>
            public static Image CreateButtonImage(IImage image, double size = Images.ButtonImageSize)
            {
                Image result = Images.CreateImage(image);
                result.OpacityMask = AppUiFramework.Theme.ThemeBrushes.GetBrush(AppUiFramework.Theme.ThemeBrushes.Name.ButtonControlBrush);
                result.Width = size;
                result.Height = size;
                return result;
            }

            /// <summary>
            /// Setting Flyout makes the button open that flyout on click; the flyoutButton class is
            /// there for the theme to match.
            /// </summary>
            public static Button CreateFlyoutButton(FlyoutBase flyout)
            {
                Button result = CreateButton();
                result.Classes.Add(Classes.FlyoutButton);
                result.Flyout = flyout;
                return result;
            }

            /// <summary>
            /// Same as CreateFlyoutButton with primary added as well; class selectors match by
            /// presence, so the order of the two Add calls does not matter.
            /// </summary>
            public static Button CreatePrimaryFlyoutButton(FlyoutBase flyout)
            {
                Button result = CreateButton();
                result.Classes.Add(Classes.Primary);
                result.Classes.Add(Classes.FlyoutButton);
                result.Flyout = flyout;
                return result;
            }

            /// <summary>
            /// A SplitButton with the flat class, the masked 18-pixel image and the same 10/6
            /// padding as CreateButton(image), plus a tooltip.
            /// </summary>
            public static SplitButton CreateSplitFlatButton(IImage image, string tooltip)
            {
                SplitButton result = new SplitButton();
                result.Classes.Add(Classes.Flat);
                result.Content = CreateButtonImage(image);
                result.Padding = new Thickness(10, 6, 10, 6);
                ToolTip.SetTip(result, tooltip);

                return result;
            }

            public static SplitButton CreateSplitButton(string text)
            {
                SplitButton result = new SplitButton();
                result.Content = text;
                result.VerticalContentAlignment = VerticalAlignment.Center;
                result.HorizontalContentAlignment = HorizontalAlignment.Center;
                return result;
            }

            public static SplitButton CreatePrimarySplitButton(string text)
            {
                SplitButton result = CreateSplitButton(text);
                result.Classes.Add(Classes.Primary);
                return result;
            }

            /// <summary>
            /// The sign-in setters only add one class each; the look comes entirely from whichever
            /// style matches that class.
            /// </summary>
            public static void SetSignInWithUnityStyle(Button button)
            {
                button.Classes.Add(Classes.SignInWithUnity);
            }

            public static void SetSignInWithGoogleStyle(Button button)
            {
                button.Classes.Add(Classes.SignInWithGoogle);
            }

            public static void SetSignInWithProviderStyle(Button button)
            {
                button.Classes.Add(Classes.SignInWithProvider);
            }

            public static void SetSignInWithEmailStyle(Button button)
            {
                button.Classes.Add(Classes.SignInWithEmail);
            }

            public static void SetLinkLabelStyle(Button button)
            {
                button.Classes.Add(Classes.LinkLabel);
            }

            public static void SetTextAltBrushForeground(Button button)
            {
                button.Classes.Add(Classes.TextAltBrushForeground);
            }

            /// <summary>
            /// Pairs with SetTextAltBrushForeground; if the class is absent, the button's classes
            /// are left unchanged.
            /// </summary>
            public static void UnsetTextAltBrushForeground(Button button)
            {
                button.Classes.Remove(Classes.TextAltBrushForeground);
            }

            /// <summary>
            /// Unlike CreateButtonImage, this sets no opacity mask, so the image keeps its own
            /// alpha, and its size is fixed at 12.
            /// </summary>
            public static Image CreateSmallButtonImage(IImage image)
            {
                Image result = Images.CreateImage(image);
                result.Width = Images.SmallButtonImageSize;
                result.Height = Images.SmallButtonImageSize;
                return result;
            }

            /// <summary>
            /// Hands PlasticImages.GetImage the checked-state brush name when isToggleChecked is
            /// true and the normal button brush name otherwise.
            /// </summary>
            public static IImage GetImageForToggleButton(bool isToggleChecked, PlasticImages.Name image)
            {
                return PlasticImages.GetImage(image,
                    isToggleChecked ? AppUiFramework.Theme.ThemeBrushes.Name.ButtonCheckedControlBrush : AppUiFramework.Theme.ThemeBrushes.Name.ButtonControlBrush);
            }

            /// <summary>
            /// Searches the button's visual tree for an Image, so it works only once the content is
            /// in the visual tree; before then it returns with nothing changed. IsChecked is a
            /// nullable bool, so the indeterminate null state counts as unchecked.
            /// </summary>
            public static void UpdateImageBrush(ToggleButton button, PlasticImages.Name imageName)
            {
                Image image = button.FindDescendantOfType<Image>();
                if (image == null)
                    return;

                image.Source = GetImageForToggleButton(button.IsChecked == true, imageName);
            }
        }
    }
}
