using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

// The conversion to Direct2D's D2D1_ROUNDED_RECT that D2D1DeviceContext6 writes as a plain
// assignment; it converts as CastRoundedRect does (the rectangle to edges, the radii as they are).
public partial struct RoundedRect
{
    public static implicit operator D2D1_ROUNDED_RECT(RoundedRect roundedRect) => __cast(in roundedRect);
}
