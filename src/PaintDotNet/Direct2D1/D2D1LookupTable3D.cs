/*
 * Wraps a native Direct2D 3D lookup table. Apart from construction and the SelfHandle plumbing
 * shared with the other wrappers, it exposes no operations of its own. Create and TryCreate return
 * the wrapper itself, while CreateProxy and TryCreateProxy return an IObjectRefProxy that pairs
 * another object reference with the native pointer and the given options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1LookupTable3D>]
internal class D2D1LookupTable3D
    : D2D1ThreadUnsafeObject,
      ILookupTable3D,
      IDirect2DResource,
      IObjectRef,
      IDisposable,
      IIsDisposed,
      IFactoryProperty,
      IInternalImpl
{
    /// <summary>
    /// The pointer is passed to the base as a plain IUnknown*, because this type derives directly
    /// from D2D1ThreadUnsafeObject rather than from a resource base.
    /// </summary>
    public unsafe D2D1LookupTable3D(ID2D1LookupTable3D* pObject)
        : base((IUnknown*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1LookupTable3D Create(ID2D1LookupTable3D* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not support ID2D1LookupTable3D. The queried reference is
    /// released by the ComPtr when the method exits.
    /// </summary>
    internal static unsafe D2D1LookupTable3D? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1LookupTable3D> imaging = default;

        return pUnknown->QueryInterface(__uuidof<ID2D1LookupTable3D>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? Create(imaging.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1LookupTable3D* pObject, ObjectRefProxyOptions proxyOptions)
        => new D2D1LookupTable3DProxy(innerRef, pObject, proxyOptions);

    /// <summary>
    /// This is the same query pattern as TryCreate, but on success it builds a
    /// D2D1LookupTable3DProxy around innerRef instead of a direct wrapper.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1LookupTable3D> imaging = default;

        return pUnknown->QueryInterface(__uuidof<ID2D1LookupTable3D>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, imaging.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1LookupTable3D self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1LookupTable3D self)
        {
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe ID2D1LookupTable3D* pD2D1LookupTable3D
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1LookupTable3D*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
