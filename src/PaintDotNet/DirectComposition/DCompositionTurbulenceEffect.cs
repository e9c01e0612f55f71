/*
 * Wraps a DirectComposition turbulence effect COM pointer as a managed
 * ICompositionTurbulenceEffect, derived from the filter effect wrapper. Each call uses a
 * stack-only SelfHandle that checks disposal, offers the pointer typed to the turbulence interface
 * and keeps the wrapper reachable until disposed. The factories build a wrapper or a proxy, either
 * from a typed pointer or from an IUnknown queried for the turbulence interface, with null
 * returned when the query fails.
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

[ComObjectRefImpl<IDCompositionTurbulenceEffect>]
internal class DCompositionTurbulenceEffect
    : DCompositionFilterEffect,
      ICompositionTurbulenceEffect
{
    /// <summary>
    /// The turbulence effect interface extends the filter effect interface, so the pointer is
    /// passed to the base constructor at the same address.
    /// </summary>
    public unsafe DCompositionTurbulenceEffect(IDCompositionTurbulenceEffect* pObject)
        : base((IDCompositionFilterEffect*)pObject)
    {
    }

    /// <summary>
    /// Hides the filter effect handle so that code in this class reads the pointer as the
    /// turbulence effect interface.
    /// </summary>
    protected new readonly ref struct SelfHandle
    {
        private readonly DCompositionTurbulenceEffect self;

        public unsafe IDCompositionTurbulenceEffect* pDCompositionTurbulenceEffect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTurbulenceEffect*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTurbulenceEffect self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    /// <summary>
    /// Create does no interface check, so its caller must pass a pointer that really has this type.
    /// TryCreate is the checked route from an IUnknown.
    /// </summary>
    internal static unsafe DCompositionTurbulenceEffect Create(IDCompositionTurbulenceEffect* pObject) => new(pObject);

    internal static unsafe DCompositionTurbulenceEffect? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTurbulenceEffect> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTurbulenceEffect>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTurbulenceEffect* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTurbulenceEffectProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTurbulenceEffect> pObject = default;

        // On failure the proxy is not built and null is returned. The using declaration releases
        // the queried reference once the method returns.
        return pUnknown->QueryInterface(__uuidof<IDCompositionTurbulenceEffect>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
