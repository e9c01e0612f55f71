/*
 * Base for SVG attribute values such as paint, path data, point lists and dash arrays; it reports
 * the element it belongs to.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgAttribute"/>.
/// </summary>
[NativeInterface<ID2D1SvgAttribute>]
[PreferDerivedInterface<ISvgPaint>]
[PreferDerivedInterface<ISvgPathData>]
[PreferDerivedInterface<ISvgPointCollection>]
[PreferDerivedInterface<ISvgStrokeDashArray>]
public interface ISvgAttribute
    : IDirect2DResource,
      IInternalImpl,
      System.ICloneable
{
    /// <summary>
    /// Hides ICloneable.Clone so callers get a typed ISvgAttribute instead of object.
    /// </summary>
    new ISvgAttribute Clone();

    ISvgElement GetElement();
}
