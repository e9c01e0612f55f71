/*
 * Reads back a Direct2D stroke style's settings: caps for starts, ends and dashes, the line join
 * and its miter limit, the dash pattern and offset, and how the stroke responds to transforms.
 * Every member is read-only, as a stroke style is fixed once created.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1StrokeStyle1"/>.
/// </summary>
[NativeInterface<ID2D1StrokeStyle1>]
public interface IStrokeStyle
    : IDirect2DResource,
      IInternalImpl
{
    CapStyle DashCap { get; }

    IReadOnlyList<float> Dashes { get; }

    float DashOffset { get; }

    DashStyle DashStyle { get; }

    CapStyle EndCap { get; }

    LineJoin LineJoin { get; }

    float MiterLimit { get; }

    CapStyle StartCap { get; }

    StrokeTransformType StrokeTransformType { get; }
}
