using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D.Proxies
{
    [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
    public class GeometryFactoryProxy
        : ObjectRefProxy<IGeometryFactory>, IGeometryFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public GeometryFactoryProxy(IGeometryFactory objectRef, ObjectRefProxyOptions proxyOptions) : base(objectRef, proxyOptions) { }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IEllipseGeometry CreateEllipseGeometry(PaintDotNet.Rendering.EllipseFloat ellipse)
        {
            return innerRefT.CreateEllipseGeometry(ellipse);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IGeometryGroup CreateGeometryGroup(PaintDotNet.Direct2D.FillMode fillMode, System.Collections.Generic.IReadOnlyList<PaintDotNet.Direct2D.IGeometry> geometries, System.Int32 startIndex, System.Int32 length)
        {
            return innerRefT.CreateGeometryGroup(fillMode, geometries, startIndex, length);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IPathGeometry CreatePathGeometry()
        {
            return innerRefT.CreatePathGeometry();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IRectangleGeometry CreateRectangleGeometry(PaintDotNet.Rendering.RectFloat rectangle)
        {
            return innerRefT.CreateRectangleGeometry(rectangle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IRoundedRectangleGeometry CreateRoundedRectangleGeometry(PaintDotNet.Rendering.RoundedRectFloat roundedRectangle)
        {
            return innerRefT.CreateRoundedRectangleGeometry(roundedRectangle);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.IStrokeStyle CreateStrokeStyle(StrokeStyleProperties strokeStyleProperties, System.Collections.Generic.IReadOnlyList<System.Single> dashes, System.Int32 startIndex, System.Int32 length)
        {
            return innerRefT.CreateStrokeStyle(strokeStyleProperties, dashes, startIndex, length);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Direct2D.ITransformedGeometry CreateTransformedGeometry(PaintDotNet.Direct2D.IGeometry source, PaintDotNet.Rendering.Matrix3x2Float transform)
        {
            return innerRefT.CreateTransformedGeometry(source, transform);
        }
    }
}
