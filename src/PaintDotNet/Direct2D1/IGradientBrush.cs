/*
 * Common base of the linear and radial gradient brushes; it adds only a getter for the stop
 * collection that defines their colors.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1GradientBrush"/>.
/// </summary>
[PreferDerivedInterface<ILinearGradientBrush>]
[PreferDerivedInterface<IRadialGradientBrush>]
public interface IGradientBrush
    : IDeviceBrush
{
    IGradientStopCollection GradientStopCollection { get; }
}
