using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Used to create device-independent resources, such as geometries and stroke styles.
    /// </summary>
    public interface IGeometryFactory1
        : IGeometryFactory
    {
        /// <summary>
        /// Creates an <see cref="IStrokeStyle1"/>.
        /// </summary>
        IStrokeStyle1 CreateStrokeStyle(
            StrokeStyleProperties1 strokeStyleProperties,
            IReadOnlyList<float> dashes,
            int startIndex,
            int length);

        /// <summary>
        /// Creates an <see cref="IPathGeometry1"/>.
        /// </summary>
        new IPathGeometry1 CreatePathGeometry();
    }
}
