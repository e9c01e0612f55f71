/*
 * Wraps a native progressive-level control, which reports how many progressive levels a decode
 * offers and which level is current, and lets a caller select a level. The setter throws on any
 * failure, while TrySetCurrentLevel turns only a rejected level into a false result. Each member
 * takes a SelfHandle around its native call, as in the other WIC wrappers, and static factories
 * wrap a pointer, query an IUnknown, or build a proxy.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IWICProgressiveLevelControl>]
internal unsafe class WICProgressiveLevelControl
    : ComObjectRef,
    IProgressiveLevelControl
{
    public WICProgressiveLevelControl(IWICProgressiveLevelControl* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public int LevelCount
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(uint);
            h.pWICProgressiveLevelControl->GetLevelCount(&value).ThrowOnError();
            return (int)value;
        }
    }

    public int CurrentLevel
    {
        get
        {
            using var h = AcquireSelfHandle();
            var value = default(uint);
            h.pWICProgressiveLevelControl->GetCurrentLevel(&value).ThrowOnError();
            return (int)value;
        }

        set
        {
            using var h = AcquireSelfHandle();
            // Every failing HRESULT throws here, including a level the native side rejects.
            // TrySetCurrentLevel is the non-throwing path.
            h.pWICProgressiveLevelControl->SetCurrentLevel((uint)value).ThrowOnError();
        }
    }

    /// <summary>
    /// Returns false only for the invalid-progressive-level code. Any other failure still throws,
    /// and success returns true.
    /// </summary>
    public bool TrySetCurrentLevel(int level)
    {
        using var h = AcquireSelfHandle();
        var hr = h.pWICProgressiveLevelControl->SetCurrentLevel((uint)level);

        if (hr == WINCODEC_ERR.WINCODEC_ERR_INVALIDPROGRESSIVELEVEL)
        {
            return false;
        }

        hr.ThrowOnError();
        return true;
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static WICProgressiveLevelControl Create(IWICProgressiveLevelControl* pObject) => new(pObject);

    internal static WICProgressiveLevelControl? TryCreate(IUnknown* pUnknown)
    {
        using var pObject = default(ComPtr<IWICProgressiveLevelControl>);
        // A failed QueryInterface yields null, so callers can probe an arbitrary COM object
        // without handling an exception.
        return pUnknown->QueryInterface(Windows.__uuidof<IWICProgressiveLevelControl>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICProgressiveLevelControl* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICProgressiveLevelControlProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = default(ComPtr<IWICProgressiveLevelControl>);
        return pUnknown->QueryInterface(Windows.__uuidof<IWICProgressiveLevelControl>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Same role as in the other wrappers: it checks disposal on entry and keeps the wrapper alive
    /// until the scope ends.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICProgressiveLevelControl self;

        public IWICProgressiveLevelControl* pWICProgressiveLevelControl
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICProgressiveLevelControl*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICProgressiveLevelControl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the scope ends, so the native object is not
            // released by finalization mid-call.
            GC.KeepAlive(this.self);
        }
    }
}
