/*
 * Exposes a shared reference to a BGRA32 bitmap, the geometry that masks it, the quality that
 * geometry is rendered at, and an optional colour profile.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Clipboard;

// Members as forwarded by IMaskedBitmapProxyFactory.cs.
public interface IMaskedBitmap
    : IObjectRef
{
    GeometryList MaskGeometry { get; }

    SelectionRenderingQuality MaskGeometryQuality { get; }

    IBitmap<ColorBgra32> DetachBitmapAndDispose();

    IBitmap<ColorBgra32> GetBitmap();

    internal IColorProfile? GetColorProfile();
}
