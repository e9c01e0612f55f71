using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// This wrapper forwards both reads and writes, such as Resolution, SetPalette and Lock, to a
/// color-managed bitmap after a disposal check.
/// </summary>
internal interface IIccBitmap
    : IIccBitmapSource, IBitmap, IBitmapSource
{
}
