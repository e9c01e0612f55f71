/*
 * Wraps a DirectComposition 2D transform COM pointer as a managed ICompositionTransform, building
 * on the 3D transform wrapper it derives from. Its SelfHandle and AcquireSelfHandle hide the
 * inherited versions, so code in this class sees the pointer typed as the 2D transform interface.
 * The disposal check and the keep-alive work the same way as in the base. Factory methods create a
 * wrapper or a proxy directly from a typed pointer, or from an IUnknown once QueryInterface
 * succeeds.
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

[ComObjectRefImpl<IDCompositionTransform>]
internal class DCompositionTransform
    : DCompositionTransform3D,
      ICompositionTransform
{
    /// <summary>
    /// The 2D transform interface extends the 3D one, so the same pointer goes to the base
    /// constructor with only its static type changed.
    /// </summary>
    public unsafe DCompositionTransform(IDCompositionTransform* pObject)
        : base((IDCompositionTransform3D*)pObject)
    {
    }

    protected new readonly ref struct SelfHandle
    {
        private readonly DCompositionTransform self;

        public unsafe IDCompositionTransform* pDCompositionTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTransform self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle is disposed, so it is not collected
            // mid-call while the raw pointer is in use.
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe DCompositionTransform Create(IDCompositionTransform* pObject) => new(pObject);

    internal static unsafe DCompositionTransform? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTransform> pObject = default;

        // If QueryInterface fails, null is returned. On success the using declaration still
        // releases the reference that QueryInterface added, once the method returns.
        return pUnknown->QueryInterface(__uuidof<IDCompositionTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTransform* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTransformProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTransform> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
