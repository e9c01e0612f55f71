using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

/// <summary>
/// A renderer whose pixels stand in memory: rows of <see cref="IRenderer{TPixel}.Width"/> pixels,
/// <see cref="Stride"/> bytes apart, the first at <see cref="Scan0"/>.
/// </summary>
public interface ISurface<TPixel>
    : IRenderer<TPixel>,
      IIsDisposed
    where TPixel : unmanaged, INaturalPixelInfo
{
    unsafe TPixel* Scan0 { get; }

    int Stride { get; }
}
