/*
 * Wraps a DirectComposition 3D translate transform COM pointer as a managed
 * ICompositionTranslateTransform3D, derived from the 3D transform wrapper. A per-call SelfHandle
 * checks disposal, offers the pointer typed to this interface and keeps the wrapper alive until
 * the call's using scope ends. Create and CreateProxy take a pointer that is assumed to have the
 * right type. TryCreate and TryCreateProxy confirm the type with QueryInterface first and give
 * null when the object does not support it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
// using PaintDotNet.DirectX;  (no such namespace here: it would hide the interop DirectX class and aliases that the other files name)
using PaintDotNet.Interop;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition;

[ComObjectRefImpl<IDCompositionTranslateTransform3D>]
internal class DCompositionTranslateTransform3D
    : DCompositionTransform3D,
      ICompositionTranslateTransform3D
{
    /// <summary>
    /// The 3D translate transform interface extends the 3D transform interface, so the pointer
    /// keeps its address when retyped for the base.
    /// </summary>
    public unsafe DCompositionTranslateTransform3D(IDCompositionTranslateTransform3D* pObject)
        : base((IDCompositionTransform3D*)pObject)
    {
    }

    protected new readonly ref struct SelfHandle
    {
        private readonly DCompositionTranslateTransform3D self;

        /// <summary>
        /// The pointer is read through the wrapper each time, not stored in the handle, so it is
        /// meant for use only while the handle is alive.
        /// </summary>
        public unsafe IDCompositionTranslateTransform3D* pDCompositionTranslateTransform3D
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTranslateTransform3D*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTranslateTransform3D self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // The wrapper stays reachable up to this call, so the pointer taken through the handle
            // stays backed by a live wrapper until then.
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe DCompositionTranslateTransform3D Create(IDCompositionTranslateTransform3D* pObject) => new(pObject);

    internal static unsafe DCompositionTranslateTransform3D? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTranslateTransform3D> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTranslateTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    /// <summary>
    /// Unlike Create, this builds around an existing innerRef as well as the pointer, and passes
    /// the options through unchanged.
    /// </summary>
    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTranslateTransform3D* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTranslateTransform3DProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTranslateTransform3D> pObject = default;

        // Gives null when QueryInterface fails. Either way, the reference it added is released
        // when the using scope ends.
        return pUnknown->QueryInterface(__uuidof<IDCompositionTranslateTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
