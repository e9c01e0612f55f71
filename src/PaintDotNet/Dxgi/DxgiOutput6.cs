/*
 * Wraps a native IDXGIOutput6 pointer on top of the DxgiOutput5 wrapper and exposes its hardware
 * composition support as flags. Native calls go through a short-lived SelfHandle that checks for
 * disposal, hands out the raw pointer without adding a reference, and keeps the wrapper reachable
 * until disposed. Static factories build the wrapper or a proxy, either from a typed pointer or by
 * QueryInterface on an IUnknown.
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

[ComObjectRefImpl<IDXGIOutput6>]
internal partial class DxgiOutput6
    : DxgiOutput5
    , IDxgiOutput6
{
    private DxgiOutputDescription1? description;

    public unsafe DxgiOutput6(IDXGIOutput6* pObject)
        : base((IDXGIOutput5*)pObject)
    {
    }

    public unsafe DxgiHardwareCompositionSupportFlags HardwareCompositionSupport
    {
        get
        {
            using var self = AcquireSelfHandle();

            uint support;
            self.pDXGIOutput6->CheckHardwareCompositionSupport(&support).ThrowOnError();

            // BitCast keeps all 32 bits as the native call returned them, including bits with no
            // named flag.
            return Unsafe.BitCast<uint, DxgiHardwareCompositionSupportFlags>(support);
        }
    }

    #region Helpers

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiOutput6 Create(IDXGIOutput6* pObject) => new(pObject);

    /// <summary>
    /// Returns null instead of throwing when IDXGIOutput6 is not supported; disposing ptr on return
    /// releases the reference QueryInterface added.
    /// </summary>
    internal static unsafe DxgiOutput6? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIOutput6> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIOutput6>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? Create(ptr.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIOutput6* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiOutput6Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIOutput6> ptr = default;

        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIOutput6>(), (void**)ptr.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, ptr.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiOutput6 self;

        public unsafe IDXGIOutput6* pDXGIOutput6
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIOutput6*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiOutput6 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// GC.KeepAlive keeps the wrapper reachable to this point, so it is not collected while its
        /// raw pointer, which holds no reference of its own, is in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    #endregion
}
