/*
 * Wraps Direct2D factory references in proxies that forward calls to the inner object. Each proxy
 * factory casts an IObjectRef to its interface and constructs the matching proxy.
 * Direct2DFactory1Proxy implements both the newer and the older factory interface. Where the two
 * declare same-named members, explicit implementations and casts on InnerRef pick which inner
 * member runs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class Direct2DFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Only the IDirect2DFactory cast is needed here; a reference failing it throws
            // InvalidCastException.
            return new Direct2DFactoryProxy((IDirect2DFactory)objectRef, proxyOptions);
        }
    }

    internal sealed class Direct2DFactory1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Requires the newer interface, so a reference implementing only IDirect2DFactory
            // throws InvalidCastException here instead of being wrapped.
            return new Direct2DFactory1Proxy((IDirect2DFactory1)objectRef, proxyOptions);
        }
    }

    public class Direct2DFactory1Proxy
        : ObjectRefProxy<IDirect2DFactory1>,
          IDirect2DFactory1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Direct2DFactory1Proxy(IDirect2DFactory1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDevice CreateDevice(Dxgi.IDxgiDevice dxgiDevice) => InnerRef.CreateDevice(dxgiDevice);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDrawingStateBlock1 CreateDrawingStateBlock(DrawingStateDescription1? drawingStateDescription = null, ITextRenderingParams? textRenderingParams = null) => InnerRef.CreateDrawingStateBlock(drawingStateDescription, textRenderingParams);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPathGeometry1 CreatePathGeometry() => InnerRef.CreatePathGeometry();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStrokeStyle1 CreateStrokeStyle(StrokeStyleProperties1 strokeStyleProperties, IReadOnlyList<float> dashes, int startIndex, int length) => InnerRef.CreateStrokeStyle(strokeStyleProperties, dashes, startIndex, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<EffectID> GetRegisteredEffects() => InnerRef.GetRegisteredEffects();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RegisterEffect(EffectRegistrationInfo registrationInfo) => InnerRef.RegisterEffect(registrationInfo);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Interop.InteropErrorInfo TryGetEffectProperties(EffectID effectID, out IProperties properties) => InnerRef.TryGetEffectProperties(effectID, out properties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UnregisterEffect(EffectID effectID) => InnerRef.UnregisterEffect(effectID);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRenderTarget CreateBitmapRenderTarget(IBitmap target, RenderTargetProperties renderTargetProps) => InnerRef.CreateBitmapRenderTarget(target, renderTargetProps);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDCRenderTarget CreateDCRenderTarget(RenderTargetProperties renderTargetProps) => InnerRef.CreateDCRenderTarget(renderTargetProps);

        /// <summary>
        /// Casting InnerRef to IDirect2DFactory binds the call to the older interface's
        /// CreateDrawingStateBlock. That way the DrawingStateDescription? argument reaches that
        /// member rather than the IDirect2DFactory1 overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDrawingStateBlock CreateDrawingStateBlock(DrawingStateDescription? drawingStateDescription = null, ITextRenderingParams? textRenderingParams = null) => ((IDirect2DFactory)InnerRef).CreateDrawingStateBlock(drawingStateDescription, textRenderingParams);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRenderTarget CreateDxgiSurfaceRenderTarget(Dxgi.IDxgiSurface dxgiSurface, RenderTargetProperties renderTargetProperties) => InnerRef.CreateDxgiSurfaceRenderTarget(dxgiSurface, renderTargetProperties);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEllipseGeometry CreateEllipseGeometry(EllipseFloat ellipse) => InnerRef.CreateEllipseGeometry(ellipse);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryGroup CreateGeometryGroup(FillMode fillMode, IReadOnlyList<IGeometry> geometries, int startIndex, int length) => InnerRef.CreateGeometryGroup(fillMode, geometries, startIndex, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IHwndRenderTarget CreateHwndRenderTarget(RenderTargetProperties renderTargetProperties, HwndRenderTargetProperties hwndRenderTargetProperties) => InnerRef.CreateHwndRenderTarget(renderTargetProperties, hwndRenderTargetProperties);

        /// <summary>
        /// Callers reach this only through an IDirect2DFactory reference. The cast routes the call
        /// to the inner factory's older method, which returns IPathGeometry.
        /// </summary>
        IPathGeometry IDirect2DFactory.CreatePathGeometry() => ((IDirect2DFactory)InnerRef).CreatePathGeometry();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRectangleGeometry CreateRectangleGeometry(RectFloat rectangle) => InnerRef.CreateRectangleGeometry(rectangle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRoundedRectangleGeometry CreateRoundedRectangleGeometry(RoundedRectFloat roundedRectangle) => InnerRef.CreateRoundedRectangleGeometry(roundedRectangle);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStrokeStyle CreateStrokeStyle(StrokeStyleProperties strokeStyleProperties, IReadOnlyList<float> dashes, int startIndex, int length) => ((IDirect2DFactory)InnerRef).CreateStrokeStyle(strokeStyleProperties, dashes, startIndex, length);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedGeometry CreateTransformedGeometry(IGeometry source, Matrix3x2Float transform) => InnerRef.CreateTransformedGeometry(source, transform);
    }
}
