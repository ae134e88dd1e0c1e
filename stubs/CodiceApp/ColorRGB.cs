// Stand-in for CodiceApp.ColorRGB of the host program: an opaque colour.
namespace CodiceApp
{
    public class ColorRGB
    {
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public ColorRGB(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }
}
