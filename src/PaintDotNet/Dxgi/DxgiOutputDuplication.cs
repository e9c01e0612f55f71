/*
 * Wraps a native IDXGIOutputDuplication pointer on top of the DxgiObject wrapper and exposes its
 * description. The Description getter takes a SelfHandle, which checks for disposal, reads the raw
 * pointer without adding a reference and keeps the wrapper reachable until disposed, then copies
 * the native description struct bit for bit into DxgiOutputDuplicationDescription. Static
 * factories build the wrapper or a proxy from a typed pointer or by QueryInterface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIOutputDuplication>]
internal class DxgiOutputDuplication
    : DxgiObject
    , IDxgiOutputDuplication
{
    public unsafe DxgiOutputDuplication(IDXGIOutputDuplication* pObject)
        : base((IDXGIObject*)pObject)
    {
    }

    public unsafe DxgiOutputDuplicationDescription Description
    {
        get
        {
            using var self = AcquireSelfHandle();

            DXGI_OUTDUPL_DESC desc;
            // GetDesc returns no HRESULT, so there is no error to check; desc is filled by the
            // call.
            self.pDXGIOutputDuplication->GetDesc(&desc);

            // BitCast needs equal sizes, which holds because the only field of
            // DxgiOutputDuplicationDescription is a DXGI_OUTDUPL_DESC.
            return Unsafe.BitCast<DXGI_OUTDUPL_DESC, DxgiOutputDuplicationDescription>(desc);
        }
    }

    #region Helpers

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiOutputDuplication Create(IDXGIOutputDuplication* pObject) => new(pObject);

    /// <summary>
    /// Null means the object does not implement IDXGIOutputDuplication; disposing ptr on return
    /// releases the reference QueryInterface added.
    /// </summary>
    internal static unsafe DxgiOutputDuplication? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIOutputDuplication> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIOutputDuplication>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? Create(ptr.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIOutputDuplication* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiOutputDuplicationProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIOutputDuplication> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIOutputDuplication>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, ptr.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A ref struct, so the raw pointer it exposes cannot escape the using block into a field or
    /// onto the heap.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiOutputDuplication self;

        public unsafe IDXGIOutputDuplication* pDXGIOutputDuplication
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIOutputDuplication*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiOutputDuplication self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    #endregion
}
