/*
 * Read-only description of a gradient stop collection: its stops, how colors are interpolated
 * between them, and the buffer and color spaces involved, all exposed as getters.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1GradientStopCollection1"/>.
/// </summary>
[NativeInterface<ID2D1GradientStopCollection1>]
public interface IGradientStopCollection
    : IDirect2DResource,
      IInternalImpl
{
    GradientStopGamma ColorInterpolationGamma { get; }

    ExtendMode ExtendMode { get; }

    /// <summary>
    /// The pre- and post-interpolation spaces are separate values, so stops can be blended in one
    /// space and written out in another.
    /// </summary>
    DeviceColorSpace PreInterpolationSpace { get; }

    DeviceColorSpace PostInterpolationSpace { get; }

    BufferPrecision BufferPrecision { get; }

    ColorInterpolationMode ColorInterpolationMode { get; }

    IReadOnlyList<GradientStop> GradientStops { get; }

    IReadOnlyList<GradientStop> GammaTransformedGradientStops { get; }
}
