/*
 * Wraps a DirectComposition 3D transform COM pointer as a managed ICompositionTransform3D, and is
 * the base class of DCompositionTransform and DCompositionTranslateTransform3D. Calls reach the
 * native object through SelfHandle, which checks disposal when created and keeps the wrapper alive
 * until disposed. Create trusts that its pointer already has the 3D transform type. TryCreate and
 * TryCreateProxy check the type with QueryInterface and return null on failure.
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

[ComObjectRefImpl<IDCompositionTransform3D>]
internal class DCompositionTransform3D
    : ComObjectRef,
      ICompositionTransform3D
{
    /// <summary>
    /// Passes the pointer to ComObjectRef as IUnknown. Every COM interface begins with the IUnknown
    /// methods, so the cast keeps the same address.
    /// </summary>
    public unsafe DCompositionTransform3D(IDCompositionTransform3D* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// A ref struct cannot be boxed or stored in a class field, so a handle lives on the stack for
    /// one call only. Derived classes hide it with their own handle typed to their interface.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionTransform3D self;

        public unsafe IDCompositionTransform3D* pDCompositionTransform3D
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTransform3D*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTransform3D self)
        {
            // The disposal check runs once, when the handle is made, not on each later read of the
            // pointer.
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
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe DCompositionTransform3D Create(IDCompositionTransform3D* pObject) => new(pObject);

    internal static unsafe DCompositionTransform3D? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTransform3D> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTransform3D* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTransform3DProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTransform3D> pObject = default;

        // QueryInterface takes a void** out parameter, hence the cast of the ComPtr's address. The
        // proxy is built only on success; otherwise the result is null.
        return pUnknown->QueryInterface(__uuidof<IDCompositionTransform3D>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
