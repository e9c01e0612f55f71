/*
 * Wraps a native Direct2D mesh as a device resource. Its one operation, Open, returns a
 * tessellation sink that is used to fill the mesh with triangles. As in the other wrappers, each
 * member goes through a SelfHandle, which checks for disposal and keeps the wrapper reachable
 * during the native call. Static factories build the wrapper or a proxy from a typed pointer or
 * from an IUnknown pointer.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Mesh>]
internal class D2D1Mesh
    : D2D1Resource,
      IDeviceMesh,
      IDirect2DResource,
      IObjectRef,
      IDisposable,
      IIsDisposed,
      IFactoryProperty,
      IInternalImpl
{
    public unsafe D2D1Mesh(ID2D1Mesh* pObject)
        : base((ID2D1Resource*)pObject)
    {
    }

    /// <summary>
    /// ThrowOnError turns a failed HRESULT from the native Open into an exception, so no sink is
    /// wrapped after a failure. The sink pointer is then wrapped through ComObjectRef.CreateRef.
    /// The local ComPtr releases its own reference when the method returns.
    /// </summary>
    public unsafe ITessellationSink Open()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1TessellationSink> spSink = default;

        self.pD2D1Mesh->Open(spSink.GetAddressOf()).ThrowOnError();

        return ComObjectRef
            .CreateRef<ITessellationSink>(spSink)
            .NotNull("ComObjectRef.CreateRef<ITessellationSink>(spSink)");
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1Mesh Create(ID2D1Mesh* pObject) => new(pObject);

    internal static unsafe D2D1Mesh? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Mesh> imaging = default;

        // A failed QueryInterface yields null rather than an exception, so callers must check the
        // result.
        return pUnknown->QueryInterface(__uuidof<ID2D1Mesh>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? Create(imaging.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1Mesh* pObject, ObjectRefProxyOptions proxyOptions)
        => new D2D1MeshProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Mesh> imaging = default;

        // On success the queried pointer is handed to CreateProxy together with innerRef and
        // proxyOptions. Otherwise the method returns null.
        return pUnknown->QueryInterface(__uuidof<ID2D1Mesh>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, imaging.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1Mesh self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Mesh self)
        {
            // Disposal is checked before the native pointer can be read, so a disposed mesh fails
            // here instead of in native code.
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe ID2D1Mesh* pD2D1Mesh
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Mesh*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
