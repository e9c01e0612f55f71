using PaintDotNet.Rendering;
using System.Threading;

namespace PaintDotNet.Imaging;

/// <summary>
/// Wraps a source so that only one CopyPixels call at a time reaches it. Format and size are taken
/// from the source once, at construction.
/// </summary>
internal sealed class SynchronizedBitmapSource(IBitmapSource source)
    : BitmapSourceBase(source.PixelFormat, source.Size), IBitmapSourceMetadataOnlyTransform
{
    /// <summary>
    /// A private lock, so outside code cannot take it and block or deadlock readers of this
    /// wrapper.
    /// </summary>
    private readonly Lock sync = new Lock();

    protected override void Dispose(bool disposing)
    {
        // The wrapper owns the source and frees it before the base class releases its own state.
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource Source => source;

    protected override unsafe void OnCopyPixels(void* buffer, int bufferStride, uint bufferSize, RectInt32 srcRect)
    {
        using Lock.Scope l = sync.EnterScope();
        source.CopyPixels(buffer, bufferStride, bufferSize, srcRect);
    }
}
