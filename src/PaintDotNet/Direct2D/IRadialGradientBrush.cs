using System.Linq;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A <see cref="IBrush">brush</see> which paints an area with a radial gradient. A radial
    /// gradient is defined by two ellipses, an inner (origin) ellipse, and an outer (gradient)
    /// ellipse. The position, size and shape of these ellipses are variable. The outer ellipse is
    /// indicated by these specified properties: Center, RadiusX, RadiusY and render target
    /// dimensions. The center and radii define the position, height, and width of the outer
    /// ellipse. The inner ellipse is indicated by this property: GradientRadius (computed from the
    /// bounding rectangle, GradientOriginOffset, and the inner ellipse bounding rectangle). This
    /// property represents the radius of the inner ellipse.
    /// </summary>
    [NativeInterfaceID("2cd906ac-12e2-11dc-9fed-001143a055f9")]
    public interface IRadialGradientBrush
        : IGradientBrush
    {
        /// <summary>
        /// Gets or sets the center of the outer ellipse in local coordinates.
        /// </summary>
        Point2Float Center { get; set; }

        /// <summary>
        /// Gets or sets the offset of the gradient's origin from the <see cref="Center"/>.
        /// </summary>
        Point2Float GradientOriginOffset { get; set; }

        /// <summary>
        /// Gets or sets the x-radius of the outer ellipse.
        /// </summary>
        float RadiusX { get; set; }

        /// <summary>
        /// Gets or sets the y-radius of the outer ellipse.
        /// </summary>
        float RadiusY { get; set; }
    }
}
