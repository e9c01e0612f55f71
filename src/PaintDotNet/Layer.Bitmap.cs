using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The layer's pixels as a bitmap source, which the renderer and the tools read.
/// </summary>
partial class Layer
{
    /// <summary>
    /// A source that reads the layer's pixels; the caller disposes it.
    /// </summary>
    public abstract IBitmapSource<ColorBgra32> CreateSource();
}
