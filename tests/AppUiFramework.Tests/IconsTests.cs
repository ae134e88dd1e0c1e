/*
 * Checks the icon helpers in a headless Avalonia app by their output. Tint is read back as a
 * rendered pixel through Rendering.GetPixel. Fallback and reuse are checked by reference. Badged
 * icons are opened up as a DrawingGroup, where the first child is the base icon and the second is
 * the badge.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Xunit;

using AppUiFramework.Theme;

namespace AppUiFramework.Tests
{
    public class IconsTests
    {
        [AvaloniaFact]
        public void NamedIconIsTintedWithTheBrushAskedFor()
        {
            // Pixel 8,8 is the centre of the 16 by 16 area that Rendering draws an image into.
            IImage icon = PlasticImages.Name.IconFolder.GetImage(ThemeBrushes.Name.IconErrorBrush);

            Assert.Equal(
                ThemeBrushes.GetBrushColor(ThemeBrushes.Name.IconErrorBrush),
                Rendering.GetPixel(icon, 8, 8));
        }

        [AvaloniaFact]
        public void FileIconFallsBackToTheGenericOneWithoutASystemIcon()
        {
            // Assert.Same requires the very instance of the generic file icon, so the fallback
            // must return that image and not build a new one.
            Assert.Same(PlasticImages.Name.IconFile.GetImage(), PlasticImages.GetFileIcon("notes.txt"));
        }

        [AvaloniaFact]
        public void BadgeIsFittedToTheIconAndDrawnOverIt()
        {
            IImage fileIcon = PlasticImages.GetFileIcon("data.bin");

            DrawingGroup badged = GetDrawing(PlasticImages.GetControlledFileIcon("data.bin"));
            DrawingGroup warning = GetDrawing(PlasticImages.GetWarningBranchIcon(ThemeBrushes.Name.IconPrimaryBrush));

            Assert.Same(fileIcon, ((ImageDrawing)badged.Children[0]).ImageSource);
            Assert.Equal(new Rect(0, 0, 16, 16), ((ImageDrawing)badged.Children[1]).Rect);
            // The warning badge is 9.6 by 9.6, which is 0.6 of the 16 pixel icon. It sits at x 0
            // and y 16 - 9.6 = 6.4, which puts it in the lower left corner. The file badge spans
            // the whole 16 by 16.
            Assert.Equal(new Rect(0, 6.4, 9.6, 9.6), ((ImageDrawing)warning.Children[1]).Rect);
            Assert.Same(PlasticImages.GetControlledFileIcon("other.bin"), PlasticImages.GetControlledFileIcon("data.bin"));
        }

        static DrawingGroup GetDrawing(IImage image)
        {
            return (DrawingGroup)((DrawingImage)image).Drawing;
        }
    }
}
