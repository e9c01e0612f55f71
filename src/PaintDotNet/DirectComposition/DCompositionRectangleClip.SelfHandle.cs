/*
 * Supplies DCompositionRectangleClip's factory methods and the scoped handle its setters use.
 * TryCreate and TryCreateProxy query an arbitrary IUnknown for IDCompositionRectangleClip and pass
 * the result to Create or CreateProxy, returning null when the object does not support that
 * interface. Each setter acquires a SelfHandle, reads the typed native pointer through it, and
 * disposes the handle after the native call.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.Constants;
using static TerraFX.Interop.DirectX.DXGI_ALPHA_MODE;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.DirectComposition;

internal unsafe partial class DCompositionRectangleClip
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionRectangleClip Create(TerraFX.Interop.DirectX.IDCompositionRectangleClip* pObject) => new(pObject);

    internal static DCompositionRectangleClip? TryCreate(IUnknown* pUnknown)
    {
        // Released when the method returns, on both outcomes; after a failed query it is still
        // null and releasing it does nothing.
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRectangleClip>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRectangleClip>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDCompositionRectangleClip* pObject, ObjectRefProxyOptions proxyOptions)
        => new PaintDotNet.DirectComposition.Proxies.DCompositionRectangleClipProxy(innerRef, pObject, proxyOptions);

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRectangleClip>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRectangleClip>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A ref struct, so it lives only on the stack for its using scope and cannot outlive the call
    /// it guards.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionRectangleClip self;

        /// <summary>
        /// Casts the stored base pointer back to the rectangle-clip interface, which holds because
        /// the constructor only accepts such a pointer.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionRectangleClip* pDCompositionRectangleClip
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionRectangleClip*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionRectangleClip self)
        {
            // Runs on every acquisition, before any native call can go through the handle.
            IsDisposedExtensions.VerifyNotDisposed(self);
            this.self = self;
        }

        /// <summary>
        /// Keeps the wrapper reachable until the handle's scope ends, so the collector cannot
        /// reclaim it while its raw pointer is in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
