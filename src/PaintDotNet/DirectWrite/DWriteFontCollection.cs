/*
 * Wraps a native DirectWrite font collection behind IFontCollection and exposes the family count
 * and indexed access to families. Each member opens a SelfHandle scope that checks the wrapper
 * isn't disposed and keeps it reachable during the native call. Nothing is cached, so every
 * GetFontFamily call builds a new wrapper. Static factories wrap a pointer directly or query an
 * IUnknown, returning null when IDWriteFontCollection isn't supported.
 */
using System;
using System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::TerraFX.Interop.DirectX;
using global::TerraFX.Interop.Windows;
using global::PaintDotNet.ComponentModel;
using global::PaintDotNet.Interop;

using static global::TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

[ComObjectRefImpl<IDWriteFontCollection>]
internal unsafe partial class DWriteFontCollection
    : ComObjectRef, IFontCollection
{
    public DWriteFontCollection(IDWriteFontCollection* pObject)
        : base((IUnknown*) pObject)
    {
    }

    public int FontFamilyCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The native count is unsigned, and this cast to int relies on it staying at or below
            // int.MaxValue.
            return (int) self.pDWriteFontCollection->GetFontFamilyCount();
        }
    }

    public IFontFamily GetFontFamily(int index)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFamily> spFontFamily = default;
        // A negative index becomes a huge unsigned value: -1, for example, turns into 4294967295.
        // The native call then fails, and that failure is reported through ThrowOnError rather
        // than being used as an index.
        self.pDWriteFontCollection->GetFontFamily((uint) index, spFontFamily.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontFamily>(spFontFamily).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontCollection Create(IDWriteFontCollection* pObject)
    {
        return new DWriteFontCollection(pObject);
    }

    internal static DWriteFontCollection? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontCollection> spObject = default;
        // If QueryInterface fails, null is returned; on success the local ComPtr drops its added
        // reference once Create has run.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontCollection* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontCollectionProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontCollection> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontCollection>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Borrows the native pointer without AddRef; GC.KeepAlive in Dispose keeps the wrapper
    /// reachable until the using scope ends.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontCollection self;

        public IDWriteFontCollection* pDWriteFontCollection
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontCollection*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontCollection self)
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
