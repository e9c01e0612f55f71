using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Used to create device-independent resources, such as geometries and stroke styles.
    /// </summary>
    public interface IGeometryFactory
        : IDirect2DObject
    {
        /// <summary>
        /// Creates an <see cref="IEllipseGeometry"/>.
        /// </summary>
        IEllipseGeometry CreateEllipseGeometry(
            EllipseFloat ellipse);

        /// <summary>
        /// Creates an <see cref="IGeometryGroup"/>.
        /// </summary>
        IGeometryGroup CreateGeometryGroup(
            FillMode fillMode,
            IReadOnlyList<IGeometry> geometries,
            int startIndex,
            int length);

        /// <summary>
        /// Creates an <see cref="IPathGeometry"/>.
        /// </summary>
        IPathGeometry CreatePathGeometry();

        /// <summary>
        /// Creates an <see cref="IRectangleGeometry"/>.
        /// </summary>
        IRectangleGeometry CreateRectangleGeometry(
            RectFloat rectangle);

        /// <summary>
        /// Creates an <see cref="IRoundedRectangleGeometry"/>.
        /// </summary>
        IRoundedRectangleGeometry CreateRoundedRectangleGeometry(
            RoundedRectFloat roundedRectangle);

        /// <summary>
        /// Creates an <see cref="IStrokeStyle"/>.
        /// </summary>
        IStrokeStyle CreateStrokeStyle(
            StrokeStyleProperties strokeStyleProperties,
            IReadOnlyList<float> dashes,
            int startIndex,
            int length);

        /// <summary>
        /// Creates an <see cref="ITransformedGeometry"/>.
        /// </summary>
        ITransformedGeometry CreateTransformedGeometry(
            IGeometry source,
            Matrix3x2Float transform);
    }
}
