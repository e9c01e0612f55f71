/*
 * Wraps Direct2D gradient brush, gradient mesh and gradient stop collection objects in proxy
 * classes that implement the same interfaces, and provides a factory for each wrapped interface,
 * including one for hwnd device contexts. A factory takes an untyped IObjectRef, casts it to its
 * interface and builds the matching proxy with the given options. Each proxy member first calls
 * VerifyNotDisposed on the proxy and then forwards the call unchanged to InnerRef, the object
 * handed to the base class. Values, lists and HRESULTs therefore come straight from the wrapped
 * object, and the proxies declare no fields of their own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Legacy;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using D2D1_GRADIENT_MESH_PATCH = TerraFX.Interop.DirectX.D2D1_GRADIENT_MESH_PATCH;
using D2D1_GRADIENT_STOP = TerraFX.Interop.DirectX.D2D1_GRADIENT_STOP;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// Creates IGradientBrushProxy instances for objects handed over as the general IObjectRef
    /// type.
    /// </summary>
    internal sealed class IGradientBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException when objectRef does not implement
            // IGradientBrush, so this factory only works for gradient brush objects.
            return new IGradientBrushProxy((IGradientBrush)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Exposes IGradientBrush by forwarding every member to the wrapped brush, with a disposal
    /// check before each one.
    /// </summary>
    internal sealed class IGradientBrushProxy
        : ObjectRefProxy<IGradientBrush>
        , IGradientBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientBrushProxy(IGradientBrush objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor runs before this body, so the wrapped object is checked after
            // the base has received it. A wrapped object that is already disposed makes
            // construction fail here, before any member call is made.
            objectRef.VerifyNotDisposed();
        }


        /// <inheritdoc/>
        public IGradientStopCollection GradientStopCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The collection is returned as the wrapped brush gives it. This getter does not
                // wrap it in a proxy of its own.
                VerifyNotDisposed();
                return InnerRef.GradientStopCollection;
            }
        }
        /// <inheritdoc/>
        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The check runs before the write, so a disposed proxy never passes a new opacity
                // to the wrapped brush.
                VerifyNotDisposed();
                InnerRef.Opacity = value;
            }
        }
        /// <inheritdoc/>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The same check-then-forward order applies to the transform. Any matrix value is
                // passed through without validation here.
                VerifyNotDisposed();
                InnerRef.Transform = value;
            }
        }

        /// <inheritdoc/>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            // The HRESULT, and whatever is written through ppFactory7, come directly from the
            // wrapped object. The proxy adds only the disposal check and does not touch the
            // pointer.
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Obsolete with error set to true makes any direct reference to this member a compile
        /// error. It is still implemented so that IInternalImpl is satisfied, and it forwards to
        /// the wrapped object after the check.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates IGradientMeshProxy instances. Like the brush factory, it throws InvalidCastException
    /// when objectRef is not an IGradientMesh.
    /// </summary>
    internal sealed class IGradientMeshProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IGradientMeshProxy((IGradientMesh)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Exposes IGradientMesh through the same check-then-forward pattern.
    /// </summary>
    internal sealed class IGradientMeshProxy
        : ObjectRefProxy<IGradientMesh>
        , IGradientMesh
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientMeshProxy(IGradientMesh objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Fails construction when the wrapped mesh is already disposed, just as the brush
            // proxy does.
            objectRef.VerifyNotDisposed();
        }


        /// <inheritdoc/>
        public IReadOnlyList<GradientMeshPatch> Patches
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The patch list is the wrapped mesh's own list instance, not a copy made by the
                // proxy.
                return InnerRef.Patches;
            }
        }
        /// <inheritdoc/>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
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
    /// Creates IGradientStopCollectionProxy instances, and the cast rejects any object that is not
    /// an IGradientStopCollection.
    /// </summary>
    internal sealed class IGradientStopCollectionProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IGradientStopCollectionProxy((IGradientStopCollection)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Exposes the read-only IGradientStopCollection members. Every one is a getter that checks for
    /// disposal before reading from the wrapped collection.
    /// </summary>
    internal sealed class IGradientStopCollectionProxy
        : ObjectRefProxy<IGradientStopCollection>
        , IGradientStopCollection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollectionProxy(IGradientStopCollection objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Fails construction when the wrapped collection is already disposed.
            objectRef.VerifyNotDisposed();
        }


        /// <inheritdoc/>
        public BufferPrecision BufferPrecision
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferPrecision;
            }
        }
        /// <inheritdoc/>
        public GradientStopGamma ColorInterpolationGamma
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorInterpolationGamma;
            }
        }
        /// <inheritdoc/>
        public ColorInterpolationMode ColorInterpolationMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ColorInterpolationMode;
            }
        }
        /// <inheritdoc/>
        public ExtendMode ExtendMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.ExtendMode;
            }
        }
        /// <inheritdoc/>
        public IReadOnlyList<GradientStop> GammaTransformedGradientStops
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The gamma-transformed stops and the plain GradientStops are read separately from
                // the wrapped collection. The proxy performs no conversion between them.
                return InnerRef.GammaTransformedGradientStops;
            }
        }
        /// <inheritdoc/>
        public IReadOnlyList<GradientStop> GradientStops
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.GradientStops;
            }
        }
        /// <inheritdoc/>
        public DeviceColorSpace PostInterpolationSpace
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The pre- and post-interpolation color spaces are forwarded independently, and
                // the proxy does not compare or combine them.
                return InnerRef.PostInterpolationSpace;
            }
        }
        /// <inheritdoc/>
        public DeviceColorSpace PreInterpolationSpace
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PreInterpolationSpace;
            }
        }
        /// <inheritdoc/>
        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        unsafe public HRESULT GetFactory(ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            // The HRESULT is returned unchanged, as in the other proxies.
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// This member is a compile error to reference directly and is reachable only through
        /// IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }

    /// <summary>
    /// Creates proxies for IHwndDeviceContext objects through the same factory contract as the
    /// gradient factories.
    /// </summary>
    internal sealed class IHwndDeviceContextProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IHwndDeviceContext.
            return new IHwndDeviceContextProxy((IHwndDeviceContext)objectRef, proxyOptions);
        }
    }
}
