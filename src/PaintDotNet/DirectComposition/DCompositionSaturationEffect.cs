/*
 * Wraps an IDCompositionSaturationEffect pointer as a filter effect, with factories and a
 * short-lived handle for reaching the native object. Create and CreateProxy take an already-typed
 * pointer; TryCreate and TryCreateProxy query an IUnknown for the saturation-effect interface
 * first and yield null if it is absent. A SelfHandle checks disposal when created and keeps the
 * wrapper reachable until disposed, bracketing each use of the pointer.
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

[ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionSaturationEffect>]
internal unsafe class DCompositionSaturationEffect : DCompositionFilterEffect, ICompositionSaturationEffect
{
    /// <summary>
    /// The pointer is typed as IDCompositionFilterEffect for the base class and cast back by the
    /// handle property.
    /// </summary>
    public DCompositionSaturationEffect(TerraFX.Interop.DirectX.IDCompositionSaturationEffect* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionFilterEffect*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionSaturationEffect Create(TerraFX.Interop.DirectX.IDCompositionSaturationEffect* pObject) => new(pObject);

    internal static DCompositionSaturationEffect? TryCreate(IUnknown* pUnknown)
    {
        // Starts null so that a failed query leaves nothing to release when the using scope ends.
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionSaturationEffect>);

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionSaturationEffect>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.IDCompositionSaturationEffect* pObject, ObjectRefProxyOptions proxyOptions)
        => new PaintDotNet.DirectComposition.Proxies.DCompositionSaturationEffectProxy(innerRef, pObject, proxyOptions);

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<TerraFX.Interop.DirectX.IDCompositionSaturationEffect>);

        // Returns null rather than throwing when the object is not a saturation effect; other
        // failures of the query take the same null path.
        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.IDCompositionSaturationEffect>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Being a ref struct, it cannot be boxed or stored in a field of a class, which keeps its
    /// pointer confined to the caller's scope.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionSaturationEffect self;

        public TerraFX.Interop.DirectX.IDCompositionSaturationEffect* pDCompositionSaturationEffect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionSaturationEffect*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionSaturationEffect self)
        {
            // Validation comes first, so no handle ever holds a wrapper that failed the disposal
            // check.
            IsDisposedExtensions.VerifyNotDisposed(self);
            this.self = self;
        }

        /// <summary>
        /// Without this call the wrapper could become unreachable while its native pointer is still
        /// being used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
