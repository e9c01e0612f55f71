/*
 * Clones a palette through an imaging factory, using the shared ImagingFactory.Instance when the
 * caller names none.
 */
namespace PaintDotNet.Imaging
{
    internal static class PaletteExtensions
    {
        public static IPalette Clone(this IPalette palette)
        {
            return palette.Clone(ImagingFactory.Instance);
        }

        public static IPalette Clone(this IPalette palette, IImagingFactory factory)
        {
            return factory.ClonePalette(palette);
        }
    }
}
