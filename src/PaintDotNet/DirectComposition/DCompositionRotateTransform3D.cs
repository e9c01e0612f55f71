/*
 * Wraps an IDCompositionRotateTransform3D pointer, offering direct and query-based construction
 * plus a scoped handle to the typed native object. TryCreate and TryCreateProxy ask an IUnknown
 * for the 3D rotate interface and fall back to null when the query fails; Create and CreateProxy
 * skip the query for pointers already of that type. The handle pairs a disposal check on entry
 * with a keep-alive on exit around native use.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.Interop;
using PaintDotNet.ComponentModel;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.Constants;
using static TerraFX.Interop.DirectX.DXGI_ALPHA_MODE;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.DirectComposition;

[ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionRotateTransform3D>]
internal unsafe class DCompositionRotateTransform3D : DCompositionTransform3D, ICompositionRotateTransform3D
{
    /// <summary>
    /// Stored through the IDCompositionTransform3D base; the typed pointer is recovered by the
    /// handle's cast.
    /// </summary>
    public DCompositionRotateTransform3D(TerraFX.Interop.DirectX.IDCompositionRotateTransform3D* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionTransform3D*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionRotateTransform3D Create(TerraFX.Interop.DirectX.IDCompositionRotateTransform3D* pObject) => new(pObject);

    internal static DCompositionRotateTransform3D? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRotateTransform3D>);

        // Create runs only after a successful query; the ComPtr then drops the query's reference
        // when the method exits.
        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRotateTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDCompositionRotateTransform3D* pObject, ObjectRefProxyOptions proxyOptions)
        => new PaintDotNet.DirectComposition.Proxies.DCompositionRotateTransform3DProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// Same query as TryCreate, but the typed pointer goes to the proxy constructor together with
    /// innerRef and the options.
    /// </summary>
    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRotateTransform3D>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRotateTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Stack-only, so the pointer it hands out is tied to one using block in one method.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionRotateTransform3D self;

        /// <summary>
        /// Casts back to the 3D rotate interface, which holds because the constructor takes only
        /// that pointer type.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionRotateTransform3D* pDCompositionRotateTransform3D
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionRotateTransform3D*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionRotateTransform3D self)
        {
            IsDisposedExtensions.VerifyNotDisposed(self);
            this.self = self;
        }

        /// <summary>
        /// Dispose does no release; it only extends the wrapper's lifetime to the end of the scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
