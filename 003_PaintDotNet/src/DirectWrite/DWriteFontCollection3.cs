using System;
using System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::TerraFX.Interop.DirectX;
using global::TerraFX.Interop.Windows;
using global::PaintDotNet.ComponentModel;
using global::PaintDotNet.Interop;

using static global::TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontCollection3. Nothing is cached, so each call reaches the native object.
/// </summary>
[ComObjectRefImpl<IDWriteFontCollection3>]
internal unsafe partial class DWriteFontCollection3
    : ComObjectRef, IFontCollection
{
    public DWriteFontCollection3(IDWriteFontCollection3* pObject)
        : base((IUnknown*) pObject)
    {
    }

    /// <summary>
    /// The native count is unsigned and is cast to int without a check.
    /// </summary>
    public int FontFamilyCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (int) self.pDWriteFontCollection3->GetFontFamilyCount();
        }
    }

    /// <summary>
    /// index must be in [0, FontFamilyCount). A negative value is cast to a very large uint, so the
    /// native call rejects it and ThrowOnError throws. The returned family is new on each call and
    /// owned by the caller.
    /// </summary>
    public IFontFamily GetFontFamily(int index)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFamily> spFontFamily = default;
        self.pDWriteFontCollection3->GetFontFamily((uint) index, spFontFamily.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontFamily>(spFontFamily).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontCollection3 Create(IDWriteFontCollection3* pObject)
    {
        return new DWriteFontCollection3(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported. The queried reference is released on exit
    /// after the wrapper has taken its own.
    /// </summary>
    internal static DWriteFontCollection3? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontCollection3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection3>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontCollection3* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontCollection3Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontCollection3> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection3>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The pointer is borrowed without AddRef. It is valid only while this handle keeps the wrapper
    /// alive and undisposed.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontCollection3 self;

        public IDWriteFontCollection3* pDWriteFontCollection3
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontCollection3*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontCollection3 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(this.self);
        }
    }
}
