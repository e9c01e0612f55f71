using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A brush that paints an area with a gradient.
    /// </summary>
    public interface IGradientBrush
        : IBrush
    {
        /// <summary>
        /// Gets the gradient stop collection used by this brush.
        /// </summary>
        IGradientStopCollection GradientStopCollection { get; }
    }

    /// <summary>
    /// Encapsulates a gradient stop collection.
    /// </summary>
    [NativeInterfaceID("2cd906a7-12e2-11dc-9fed-001143a055f9")]
    public interface IGradientStopCollection
        : IDeviceResource
    {
        /// <summary>
        /// Gets the color interpolation gamma used by the gradient stop collection.
        /// </summary>
        Gamma ColorInterpolationGamma { get; }

        /// <summary>
        /// Gets the extend mode property of the gradient stop collection.
        /// </summary>
        ExtendMode ExtendMode { get; }

        /// <summary>
        /// Gets the gradient stops in this stop collection.
        /// </summary>
        IReadOnlyList<GradientStopFloat> GradientStops { get; }
    }
}
