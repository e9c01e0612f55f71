/*
 * Wraps an IDCompositionRotateTransform pointer and gives it creation paths and a scoped native
 * handle. Create wraps a pointer that already has the right type, while TryCreate and
 * TryCreateProxy first query an IUnknown and return null when the object is not a rotate
 * transform. Code that calls AcquireSelfHandle gets the typed pointer for as long as the handle's
 * using scope lasts.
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

[ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionRotateTransform>]
internal unsafe class DCompositionRotateTransform : DCompositionTransform, ICompositionRotateTransform
{
    /// <summary>
    /// Passes the pointer up as IDCompositionTransform; the handle's property casts it back.
    /// </summary>
    public DCompositionRotateTransform(TerraFX.Interop.DirectX.IDCompositionRotateTransform* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionTransform*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionRotateTransform Create(TerraFX.Interop.DirectX.IDCompositionRotateTransform* pObject) => new(pObject);

    internal static DCompositionRotateTransform? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRotateTransform>);

        // On success QueryInterface stores an added reference in pObject, which the using
        // declaration releases once Create has returned.
        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRotateTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    /// <summary>
    /// Builds the proxy straight from an already-typed pointer, with no interface query.
    /// </summary>
    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDCompositionRotateTransform* pObject, ObjectRefProxyOptions proxyOptions)
        => new PaintDotNet.DirectComposition.Proxies.DCompositionRotateTransformProxy(innerRef, pObject, proxyOptions);

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionRotateTransform>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionRotateTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionRotateTransform self;

        /// <summary>
        /// Meant for use within the handle's scope, while Dispose's KeepAlive still holds the
        /// wrapper reachable.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionRotateTransform* pDCompositionRotateTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionRotateTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionRotateTransform self)
        {
            // The disposal check runs before the wrapper is stored, so a disposed transform is
            // caught when the handle is constructed.
            IsDisposedExtensions.VerifyNotDisposed(self);
            this.self = self;
        }

        /// <summary>
        /// GC.KeepAlive marks the wrapper as live up to this point, the end of the using scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
