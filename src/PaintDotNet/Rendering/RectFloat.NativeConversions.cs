using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Rendering;

// The conversions between RectFloat (position and size) and Direct2D's D2D_RECT_F (edges) that
// D2D1DeviceContext6 writes as plain casts and assignments; they convert as CastRectFloat and
// CastD2D_RECT_F do, an infinite rectangle to and from infinite edges.
public partial struct RectFloat
{
    public static implicit operator D2D_RECT_F(RectFloat rect) => __cast(in rect);

    public static explicit operator RectFloat(D2D_RECT_F rect) => __cast(in rect);
}
