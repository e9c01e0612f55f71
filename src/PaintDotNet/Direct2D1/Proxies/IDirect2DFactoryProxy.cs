/*
 * Wraps an IDirect2DFactory so that each creation, query and effect-registration call checks the
 * proxy's disposal state and then forwards to the wrapped factory. The factory class builds the
 * proxy by casting a general object reference, and the constructor runs the wrapped factory's own
 * disposal check as well. Objects returned by the creation methods come straight from the inner
 * factory and are not wrapped here. Members with in or optional parameters also have explicit
 * interface implementations at the end, which call back into the public methods so that interface
 * callers take the same checked path.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IDirect2DFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A reference that is not an IDirect2DFactory fails here with an InvalidCastException.
            return new IDirect2DFactoryProxy((IDirect2DFactory)objectRef, proxyOptions);
        }
    }

    internal sealed class IDirect2DFactoryProxy
        : ObjectRefProxy<IDirect2DFactory>
        , IDirect2DFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDirect2DFactoryProxy(IDirect2DFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This checks the wrapped factory itself after the base constructor has run,
            // separately from the proxy's own check in each method.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContext CreateBitmapDeviceContext(
            Imaging.IBitmap target,
            in DeviceContextProperties deviceContextProperties)
        {
            VerifyNotDisposed();
            // deviceContextProperties is passed by readonly reference all the way through, and the
            // target bitmap is handed on unchanged.
            return InnerRef.CreateBitmapDeviceContext(target, in deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDCDeviceContext CreateDCDeviceContext(
            in DeviceContextProperties deviceContextProperties)
        {
            VerifyNotDisposed();
            return InnerRef.CreateDCDeviceContext(in deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDevice CreateDevice(Dxgi.IDxgiDevice dxgiDevice)
        {
            VerifyNotDisposed();
            // The DXGI device is forwarded as is, and the IDevice returned is the inner factory's
            // object, not a proxy.
            return InnerRef.CreateDevice(dxgiDevice);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDrawingStateBlock CreateDrawingStateBlock(
            in DrawingStateDescription? drawingStateDescription = null,
            ITextRenderingParameters? textRenderingParameters = null)
        {
            VerifyNotDisposed();
            // Both arguments default to null on this public method and are forwarded as given; the
            // nullable description goes by readonly reference.
            return InnerRef.CreateDrawingStateBlock(in drawingStateDescription, textRenderingParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEllipseGeometry CreateEllipseGeometry(Ellipse ellipse)
        {
            VerifyNotDisposed();
            return InnerRef.CreateEllipseGeometry(ellipse);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGdiMetafile CreateGdiMetafile(Stream metafileStream)
        {
            VerifyNotDisposed();
            // The stream is passed on unchanged; the proxy does not read, seek or dispose it.
            return InnerRef.CreateGdiMetafile(metafileStream);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGeometryGroup CreateGeometryGroup(FillMode fillMode, ReadOnlySpan<IGeometry> geometries)
        {
            VerifyNotDisposed();
            // The geometry span is forwarded without copying, and an empty span reaches the inner
            // factory unchanged.
            return InnerRef.CreateGeometryGroup(fillMode, geometries);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IHwndDeviceContext CreateHwndDeviceContext(
            in DeviceContextProperties deviceContextProperties,
            in HwndDeviceContextProperties hwndDeviceContextProperties)
        {
            VerifyNotDisposed();
            // Both property structs travel by readonly reference, so the caller's values reach the
            // inner factory without extra copies.
            return InnerRef.CreateHwndDeviceContext(in deviceContextProperties, in hwndDeviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPathGeometry CreatePathGeometry()
        {
            VerifyNotDisposed();
            return InnerRef.CreatePathGeometry();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRectangleGeometry CreateRectangleGeometry(Rendering.RectFloat rectangle)
        {
            VerifyNotDisposed();
            // The rectangle is passed by value, unlike the in parameters nearby.
            return InnerRef.CreateRectangleGeometry(rectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRoundedRectangleGeometry CreateRoundedRectangleGeometry(in RoundedRect roundedRectangle)
        {
            VerifyNotDisposed();
            return InnerRef.CreateRoundedRectangleGeometry(in roundedRectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStrokeStyle CreateStrokeStyle(
            in StrokeStyleProperties strokeStyleProperties,
            ReadOnlySpan<float> dashes)
        {
            VerifyNotDisposed();
            // The dash span goes through with the properties unchanged; the proxy checks neither.
            return InnerRef.CreateStrokeStyle(in strokeStyleProperties, dashes);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITransformedGeometry CreateTransformedGeometry(
            IGeometry source,
            in Rendering.Matrix3x2Float transform)
        {
            VerifyNotDisposed();
            // The source geometry is forwarded as is and the transform by readonly reference; the
            // proxy does not wrap the resulting geometry.
            return InnerRef.CreateTransformedGeometry(source, in transform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceEffectProperties GetEffectProperties(in DeviceEffectID effectID)
        {
            VerifyNotDisposed();
            return InnerRef.GetEffectProperties(in effectID);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyList<DeviceEffectID> GetRegisteredEffects()
        {
            VerifyNotDisposed();
            // The list is whatever the inner factory returns; the proxy does not copy or cache it,
            // so repeated calls query the inner factory each time.
            return InnerRef.GetRegisteredEffects();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RegisterEffect(EffectRegistrationInfo registrationInfo)
        {
            VerifyNotDisposed();
            // The registration info is forwarded unchanged; the proxy does not check for an effect
            // that is already registered.
            InnerRef.RegisterEffect(registrationInfo);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RegisterEffectFromString(
            in DeviceEffectID effectID,
            string propertyXml,
            ReadOnlySpan<NativeEffectPropertyBinding> bindings,
            IntPtr effectFactory)
        {
            VerifyNotDisposed();
            // The XML text, the bindings span and the native effectFactory pointer are forwarded
            // unchanged; the proxy does not parse or check any of them.
            InnerRef.RegisterEffectFromString(in effectID, propertyXml, bindings, effectFactory);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void UnregisterEffect(in DeviceEffectID effectID)
        {
            VerifyNotDisposed();
            // The effect ID goes by readonly reference; the proxy does not check whether that
            // effect was registered.
            InnerRef.UnregisterEffect(in effectID);
        }

        /// <summary>
        /// Error-level obsolete makes a direct call fail to compile, while the body still checks
        /// and forwards.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// From here on, each explicit IDirect2DFactory member calls the public method of the same
        /// name. Interface callers therefore get the disposal check, and in arguments keep being
        /// passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceContext IDirect2DFactory.CreateBitmapDeviceContext(
            Imaging.IBitmap target,
            in DeviceContextProperties deviceContextProperties)
        {
            return CreateBitmapDeviceContext(target, in deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDCDeviceContext IDirect2DFactory.CreateDCDeviceContext(
            in DeviceContextProperties deviceContextProperties)
        {
            return CreateDCDeviceContext(in deviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDrawingStateBlock IDirect2DFactory.CreateDrawingStateBlock(
            in DrawingStateDescription? drawingStateDescription,
            ITextRenderingParameters? textRenderingParameters)
        {
            // The explicit version has no defaults and passes on whatever the interface caller
            // gave, including null.
            return CreateDrawingStateBlock(in drawingStateDescription, textRenderingParameters);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IHwndDeviceContext IDirect2DFactory.CreateHwndDeviceContext(
            in DeviceContextProperties deviceContextProperties,
            in HwndDeviceContextProperties hwndDeviceContextProperties)
        {
            return CreateHwndDeviceContext(in deviceContextProperties, in hwndDeviceContextProperties);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IRoundedRectangleGeometry IDirect2DFactory.CreateRoundedRectangleGeometry(
            in RoundedRect roundedRectangle)
        {
            return CreateRoundedRectangleGeometry(in roundedRectangle);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IStrokeStyle IDirect2DFactory.CreateStrokeStyle(
            in StrokeStyleProperties strokeStyleProperties,
            ReadOnlySpan<float> dashes)
        {
            return CreateStrokeStyle(in strokeStyleProperties, dashes);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        ITransformedGeometry IDirect2DFactory.CreateTransformedGeometry(
            IGeometry source,
            in Rendering.Matrix3x2Float transform)
        {
            // transform is written without in, but since it is itself an in parameter, and so a
            // variable, C# still passes it by reference.
            return CreateTransformedGeometry(source, transform);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDirect2DFactory.RegisterEffectFromString(
            in DeviceEffectID effectID,
            string propertyXml,
            ReadOnlySpan<NativeEffectPropertyBinding> bindings,
            IntPtr effectFactory)
        {
            RegisterEffectFromString(in effectID, propertyXml, bindings, effectFactory);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IDirect2DFactory.UnregisterEffect(in DeviceEffectID effectID)
        {
            UnregisterEffect(in effectID);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IDeviceEffectProperties IDirect2DFactory.GetEffectProperties(in DeviceEffectID effectID)
        {
            return GetEffectProperties(in effectID);
        }
    }
}
