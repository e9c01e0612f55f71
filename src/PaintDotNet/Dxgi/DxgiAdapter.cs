/*
 * Wraps a native IDXGIAdapter pointer as a managed IDxgiAdapter and hands out its outputs as
 * wrapped IDxgiOutput references. Native calls go through SelfHandle, a stack-only scope that
 * checks the object is not disposed before exposing the raw pointer, and keeps the wrapper
 * reachable until the scope ends. Static factories build either the wrapper itself or a proxy. The
 * Try forms query an IUnknown for IDXGIAdapter and return null when the query fails.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D12;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIAdapter>]
internal partial class DxgiAdapter
    : DxgiObject, IDxgiAdapter
{
    private DxgiAdapterDescription description;

    public unsafe DxgiAdapter(IDXGIAdapter* pObject)
        : base((IDXGIObject*)(PIDXGIAdapter)pObject)
    {
    }

    public unsafe IDxgiOutput? GetOutput(int outputIndex)
    {
        using var rec = this.AcquireSelfHandle();
        using ComPtr<IDXGIOutput> spOutput = default;

        HRESULT hr = rec.pDXGIAdapter->EnumOutputs((uint)outputIndex, spOutput.GetAddressOf());

        // Every failed HRESULT, such as the one for an index past the last output, gives null
        // instead of throwing.
        if (hr.FAILED)
        {
            return null;
        }

        hr.ThrowOnError();

        return ComObjectRef.CreateRef<IDxgiOutput>(spOutput).NotNull();
    }

    /// <summary>
    /// Raw access to the wrapped object. This API is dangerous and easy to use incorrectly. Do not use unless you know what you're doing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe DxgiAdapter Create(IDXGIAdapter* pObject)
    {
        return new DxgiAdapter(pObject);
    }

    internal static unsafe DxgiAdapter? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIAdapter> spAdapter = default;

        // spAdapter is released by its using when the method returns, whether or not the query
        // succeeded.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<IDXGIAdapter>(), (void**)spAdapter.GetAddressOf());

        return hr.SUCCEEDED
            ? Create(spAdapter)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef? innerRef, IDXGIAdapter* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiAdapterProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef? innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIAdapter> spAdapter = default;

        HRESULT hr = pUnknown->QueryInterface(__uuidof<IDXGIAdapter>(), (void**)spAdapter.GetAddressOf());

        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spAdapter, proxyOptions)
            : null;
    }

    long? IDxgiAdapter.CheckInterfaceSupport(in Guid interfaceName) => this.CheckInterfaceSupport(in interfaceName);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiAdapter self;

        public unsafe IDXGIAdapter* pDXGIAdapter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIAdapter*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiAdapter self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps self reachable up to here, so the garbage collector cannot reclaim the wrapper
            // while the raw pointer taken from it is still in use.
            GC.KeepAlive(self);
        }
    }
}
