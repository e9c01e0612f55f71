using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// The tools' content sources: BGRA32 content shaped by an 8-bit alpha mask, which the tool
/// renders itself (Opaque is where the content shows), and which can be cancelled while it renders.
/// </summary>
internal abstract class CancellableMaskedBitmapSourceBgra32Base
    : CancellableMaskedBitmapSourceBase<ColorBgra32, ColorAlpha8>
{
    protected CancellableMaskedBitmapSourceBgra32Base(SizeInt32 size, bool enableRealizations)
        : base(size, hasContentMask: true, ColorAlpha8.Opaque)
    {
        this.EnableRealizations = enableRealizations;
    }

    /// <summary>
    /// Whether the source's rendered pixels may be realized (kept and reused), as the tool asks;
    /// every tool asks for it. Nothing in this build reads it yet.
    /// </summary>
    public bool EnableRealizations { get; }
}
