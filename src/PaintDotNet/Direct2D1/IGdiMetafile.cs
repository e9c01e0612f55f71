/*
 * Declares a GDI metafile resource that exposes its bounds, source bounds and DPI, and replays its
 * records into a sink.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

[NativeInterface<ID2D1GdiMetafile1>]
public unsafe interface IGdiMetafile
    : IDirect2DResource
{
    RectFloat Bounds { get; }
    RectFloat SourceBounds { get; }

    Vector2Float Dpi { get; }

    void Stream(IGdiMetafileSink sink);
}
