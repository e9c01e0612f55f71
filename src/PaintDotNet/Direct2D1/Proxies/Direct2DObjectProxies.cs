/*
 * Wraps Direct2D object references in proxies that check their own disposed state before each call
 * and then forward that call to the wrapped object. Each factory class overrides CreateProxy to
 * cast a general IObjectRef to one specific interface and construct the matching proxy with the
 * given options. A proxy's constructor runs the base constructor and then checks that the wrapped
 * object is not already disposed. Every property accessor and method calls VerifyNotDisposed first
 * and only then reads, writes or calls the same member on InnerRef, passing arguments and results
 * through unchanged.
 */
using System;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{

    /// <summary>
    /// Builds image brush proxies for callers that only hold an IObjectRef and a set of proxy
    /// options.
    /// </summary>
    internal sealed class IImageBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit interface cast throws InvalidCastException when the object does not
            // implement IImageBrush, so a mismatched factory fails here before any proxy exists.
            return new IImageBrushProxy((IImageBrush)objectRef, proxyOptions);
        }
    }
    /// <summary>
    /// Implements IImageBrush purely by delegation; the generic base supplies the InnerRef and
    /// VerifyNotDisposed members that every member below uses, and the proxy keeps no brush state
    /// of its own.
    /// </summary>
    internal sealed class IImageBrushProxy
        : ObjectRefProxy<IImageBrush>, IImageBrush
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IImageBrushProxy(
            IImageBrush objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // C# runs the base constructor before this body, so this check on the wrapped object
            // happens after the base has received it. It tests the inner object, while the member
            // checks below test the proxy itself.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public ExtendMode ExtendModeX
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The proxy's own disposed check comes before InnerRef is touched, so a disposed
                // proxy fails before the wrapped brush is reached.
                VerifyNotDisposed();
                return InnerRef.ExtendModeX;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The value goes straight to the wrapped brush with no validation or caching here,
                // so a later read returns whatever the inner object reports.
                InnerRef.ExtendModeX = value;
            }
        }

        public ExtendMode ExtendModeY
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ExtendModeY;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.ExtendModeY = value;
            }
        }

        /// <summary>
        /// Forwards in both directions like the extend modes; any rule about which interpolation
        /// values are accepted belongs to the wrapped brush, not to this proxy.
        /// </summary>
        public InterpolationMode InterpolationMode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InterpolationMode;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.InterpolationMode = value;
            }
        }

        public PaintDotNet.Rendering.RectFloat SourceRectangle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SourceRectangle;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The rectangle is passed through as given; the proxy does not normalize or clip
                // it.
                InnerRef.SourceRectangle = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetImage()
        {
            VerifyNotDisposed();
            // Returns the wrapped brush's image object itself; this proxy does not wrap the
            // returned IDeviceImage in a proxy of its own.
            return InnerRef.GetImage();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public void SetImage(IDeviceImage image)
        {
            VerifyNotDisposed();
            // The image argument, null included, reaches the wrapped brush unchanged because the
            // proxy adds no argument check of its own.
            InnerRef.SetImage(image);
        }

        public float Opacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // No clamping happens here, so an opacity outside the usual range is handed to the
                // wrapped brush as is.
                InnerRef.Opacity = value;
            }
        }

        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Transform = value;
            }
        }

        /// <summary>
        /// Read-only; the getter returns the factory reported by the wrapped object rather than a
        /// proxy around it.
        /// </summary>
        public IDirect2DFactory Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The raw pointer is handed straight to the wrapped object, and the HRESULT it returns is
        /// passed back to the caller rather than turned into an exception by the proxy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Declared obsolete with the error flag set, so source code that calls this member
        /// directly does not compile; the interface is still satisfied by this explicit
        /// implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            // The member is an explicit interface implementation, so the forward needs a cast of
            // InnerRef to IInternalImpl to reach it.
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds linear gradient brush proxies using the same cast-then-construct pattern as the image
    /// brush factory.
    /// </summary>
    internal sealed class ILinearGradientBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when the object is not an ILinearGradientBrush.
            return new ILinearGradientBrushProxy((ILinearGradientBrush)objectRef, proxyOptions);
        }
    }
    /// <summary>
    /// Forwards the gradient end points, the stop collection, and the common brush members to the
    /// wrapped brush after each disposed check.
    /// </summary>
    internal sealed class ILinearGradientBrushProxy
        : ObjectRefProxy<ILinearGradientBrush>, ILinearGradientBrush
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILinearGradientBrushProxy(
            ILinearGradientBrush objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped brush after the base constructor has run, matching the image
            // brush proxy.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public PaintDotNet.Rendering.Point2Float EndPoint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.EndPoint;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The end point is stored only in the wrapped brush; setting the start point below
                // is a separate forward with its own disposed check.
                InnerRef.EndPoint = value;
            }
        }

        public PaintDotNet.Rendering.Point2Float StartPoint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StartPoint;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.StartPoint = value;
            }
        }

        /// <summary>
        /// Read-only here; the getter returns the wrapped brush's stop collection object directly
        /// rather than wrapping it.
        /// </summary>
        public IGradientStopCollection GradientStopCollection
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GradientStopCollection;
            }
        }

        public float Opacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Passed through without clamping, as on the image brush proxy.
                InnerRef.Opacity = value;
            }
        }

        public PaintDotNet.Rendering.Matrix3x2Float Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The matrix is a value of type Matrix3x2Float and is forwarded to the wrapped
                // brush as given.
                InnerRef.Transform = value;
            }
        }

        public IDirect2DFactory Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // Same pass-through of the pointer and HRESULT as the image brush proxy.
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds proxies for 3D lookup tables; the factory casts to ILookupTable3D.
    /// </summary>
    internal sealed class ILookupTable3DProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ILookupTable3DProxy((ILookupTable3D)objectRef, proxyOptions);
        }
    }
    /// <summary>
    /// Exposes only factory access beyond the internal marker member, each call forwarded after the
    /// proxy's disposed check.
    /// </summary>
    internal sealed class ILookupTable3DProxy
        : ObjectRefProxy<ILookupTable3D>, ILookupTable3D
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILookupTable3DProxy(
            ILookupTable3D objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The constructor ends by checking that the wrapped lookup table is not disposed.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public IDirect2DFactory Factory
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The raw pointer is forwarded and the inner object's HRESULT comes back unchanged.
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds proxies for objects that create 3D lookup tables.
    /// </summary>
    internal sealed class ILookupTable3DFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ILookupTable3DFactoryProxy((ILookupTable3DFactory)objectRef, proxyOptions);
        }
    }
    /// <summary>
    /// Forwards the single creation method plus the internal marker member.
    /// </summary>
    internal sealed class ILookupTable3DFactoryProxy
        : ObjectRefProxy<ILookupTable3DFactory>, ILookupTable3DFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILookupTable3DFactoryProxy(
            ILookupTable3DFactory objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// All seven arguments reach the wrapped factory unchanged; the proxy checks no extents,
        /// strides or buffer size itself, and the returned lookup table is the inner object's
        /// result, not wrapped here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public ILookupTable3D CreateLookupTable3D(BufferPrecision precision, int extentX, int extentY, int extentZ, ExtentPtr<byte> data, uint rowStride, uint planeStride)
        {
            VerifyNotDisposed();
            return InnerRef.CreateLookupTable3D(precision, extentX, extentY, extentZ, data, rowStride, planeStride);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds offset transform proxies with the same cast-then-construct pattern.
    /// </summary>
    internal sealed class IOffsetTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IOffsetTransformProxy((IOffsetTransform)objectRef, proxyOptions);
        }
    }
    /// <summary>
    /// Forwards the integer offset and the input count to the wrapped transform after each disposed
    /// check.
    /// </summary>
    internal sealed class IOffsetTransformProxy
        : ObjectRefProxy<IOffsetTransform>, IOffsetTransform
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public IOffsetTransformProxy(
            IOffsetTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The offset uses whole-number coordinates, so it shifts by whole units with no fractional
        /// part.
        /// </summary>
        public PaintDotNet.Rendering.Point2Int32 Offset
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Offset;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // Written straight to the wrapped transform; a later read goes back to it as well.
                InnerRef.Offset = value;
            }
        }

        /// <summary>
        /// Read-only; the proxy adds no setter and reports whatever count the wrapped transform
        /// gives.
        /// </summary>
        public int InputCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.InputCount;
            }
        }

        /// <summary>
        /// Marked as an error-level obsolete member like the others, and forwarded through an
        /// explicit IInternalImpl cast.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Builds path geometry proxies for callers holding only an IObjectRef.
    /// </summary>
    internal sealed class IPathGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when the object is not an IPathGeometry; otherwise it
            // wraps the geometry with the given options.
            return new IPathGeometryProxy((IPathGeometry)objectRef, proxyOptions);
        }
    }
}
