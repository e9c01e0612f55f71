using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal abstract partial class SolidColorBitmapSource<TPixel>
{
    /// <summary>
    /// The clipper of a rectangle already checked to lie within the bounds (every implementation
    /// gives a solid-colour source of the rectangle's size).
    /// </summary>
    protected abstract IBitmapSource<TPixel> OnCreateClipper(RectInt32 rect);
}
