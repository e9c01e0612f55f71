/*
 * Callbacks DirectWrite queries while drawing for the current transform, the pixels per DIP (1.5
 * at 144 DPI) and whether snapping is off, each for the clientDrawingContext given to Draw.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite;

[CustomImplementationAllowed]
[NativeInterface<IDWritePixelSnapping>]
[PreferDerivedInterface<ITextRenderer>]
public partial interface ITextPixelSnapping
    : IObjectRef
{
    Matrix3x2Float GetCurrentTransform(object? clientDrawingContext);

    float GetPixelsPerDip(object? clientDrawingContext);

    bool IsPixelSnappingDisabled(object? clientDrawingContext);
}
