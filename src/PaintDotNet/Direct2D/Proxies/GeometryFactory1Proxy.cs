/*
 * Passes every call to the wrapped version-1 geometry factory. Where the version-1 and base
 * interfaces both have a member of the same name, the explicit implementations cast the wrapped
 * object to IGeometryFactory. The cast makes them call the base interface's member, not the
 * version-1 one.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// Forwards the version-1 geometry factory to the wrapped object. CreatePathGeometry and
    /// CreateStrokeStyle return the version-1 interfaces; the IGeometryFactory forms, which take the
    /// same arguments, are implemented explicitly and call the same members of the wrapped object.
    /// GeometryFactory1ProxyFactory creates it.
    /// </summary>
    public class GeometryFactory1Proxy
        : ObjectRefProxy<IGeometryFactory1>,
          IGeometryFactory1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryFactory1Proxy(IGeometryFactory1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public IPathGeometry1 CreatePathGeometry() => this.innerRefT.CreatePathGeometry();

        /// <summary>
        /// Without the cast, this call would bind to the version-1 CreatePathGeometry on the
        /// wrapped object.
        /// </summary>
        IPathGeometry IGeometryFactory.CreatePathGeometry() => ((IGeometryFactory)this.innerRefT).CreatePathGeometry();

        public IStrokeStyle1 CreateStrokeStyle(StrokeStyleProperties1 strokeStyleProperties, IReadOnlyList<float> dashes, int startIndex, int length)
            => this.innerRefT.CreateStrokeStyle(strokeStyleProperties, dashes, startIndex, length);

        /// <summary>
        /// Takes the base StrokeStyleProperties, not StrokeStyleProperties1, and reaches the
        /// wrapped object's base form through the cast.
        /// </summary>
        IStrokeStyle IGeometryFactory.CreateStrokeStyle(StrokeStyleProperties strokeStyleProperties, IReadOnlyList<float> dashes, int startIndex, int length)
            => ((IGeometryFactory)this.innerRefT).CreateStrokeStyle(strokeStyleProperties, dashes, startIndex, length);

        public IEllipseGeometry CreateEllipseGeometry(EllipseFloat ellipse) => this.innerRefT.CreateEllipseGeometry(ellipse);

        /// <summary>
        /// The geometries list, startIndex and length are forwarded unchanged.
        /// </summary>
        public IGeometryGroup CreateGeometryGroup(FillMode fillMode, IReadOnlyList<IGeometry> geometries, int startIndex, int length)
            => this.innerRefT.CreateGeometryGroup(fillMode, geometries, startIndex, length);

        public IRectangleGeometry CreateRectangleGeometry(RectFloat rectangle) => this.innerRefT.CreateRectangleGeometry(rectangle);

        public IRoundedRectangleGeometry CreateRoundedRectangleGeometry(RoundedRectFloat roundedRectangle)
            => this.innerRefT.CreateRoundedRectangleGeometry(roundedRectangle);

        public ITransformedGeometry CreateTransformedGeometry(IGeometry source, Matrix3x2Float transform)
            => this.innerRefT.CreateTransformedGeometry(source, transform);
    }
}
