/*
 * Declares the factory contract for creating render targets, drawing state blocks, geometries and
 * stroke styles, and carries no shared state or required call order of its own. It also inherits
 * object-reference, dispose and is-disposed members.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The GUID ties this contract to a native interface, and the second attribute names
    /// IDirect2DFactory1 as the derived interface to prefer.
    /// </summary>
    [NativeInterfaceID("06152247-6f50-465a-9245-118bfd3b6007")]
    [PreferDerivedInterface(typeof(IDirect2DFactory1))]
    public interface IDirect2DFactory : IObjectRef, IDisposable, IIsDisposed
    {
        // From IDirect2DFactory
        IRenderTarget CreateBitmapRenderTarget(IBitmap target, RenderTargetProperties renderTargetProps);
        IDCRenderTarget CreateDCRenderTarget(RenderTargetProperties renderTargetProps);
        /// <summary>
        /// Both parameters are optional and default to null.
        /// </summary>
        IDrawingStateBlock CreateDrawingStateBlock(DrawingStateDescription? drawingStateDescription = null, ITextRenderingParams textRenderingParams = null);
        IRenderTarget CreateDxgiSurfaceRenderTarget(IDxgiSurface dxgiSurface, RenderTargetProperties renderTargetProperties);
        IHwndRenderTarget CreateHwndRenderTarget(RenderTargetProperties renderTargetProperties, HwndRenderTargetProperties hwndRenderTargetProperties);
        IEllipseGeometry CreateEllipseGeometry(EllipseFloat ellipse);
        /// <summary>
        /// The group draws on the range of geometries given by startIndex and length, not
        /// necessarily the whole list.
        /// </summary>
        IGeometryGroup CreateGeometryGroup(FillMode fillMode, IReadOnlyList<IGeometry> geometries, int startIndex, int length);
        IPathGeometry CreatePathGeometry();
        IRectangleGeometry CreateRectangleGeometry(RectFloat rectangle);
        IRoundedRectangleGeometry CreateRoundedRectangleGeometry(RoundedRectFloat roundedRectangle);
        /// <summary>
        /// The dash pattern likewise comes from the range given by startIndex and length.
        /// </summary>
        IStrokeStyle CreateStrokeStyle(StrokeStyleProperties strokeStyleProperties, IReadOnlyList<float> dashes, int startIndex, int length);
        ITransformedGeometry CreateTransformedGeometry(IGeometry source, Matrix3x2Float transform);
    }
}
