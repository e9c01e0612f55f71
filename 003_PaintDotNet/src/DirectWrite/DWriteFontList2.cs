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
/// Wraps a native IDWriteFontList2 and is the base of DWriteFontFamily2. The collection wrapper is
/// cached and owned by this object.
/// </summary>
[ComObjectRefImpl<IDWriteFontList2>]
internal unsafe class DWriteFontList2
    : ComObjectRef, IFontList
{
    private IFontCollection? fontCollection;

    public DWriteFontList2(IDWriteFontList2* pObject)
        : base((IUnknown*) pObject)
    {
    }

    /// <summary>
    /// The cached collection is freed before the base releases the native list.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.fontCollection, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// The unsigned native count is cast to int.
    /// </summary>
    public int FontCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (int) self.pDWriteFontList2->GetFontCount();
        }
    }

    public IFontCollection FontCollection
    {
        get
        {
            using var self = AcquireSelfHandle();

            // Created once. Later reads return the same wrapper, which callers must not dispose.
            if (this.fontCollection is null)
            {
                using ComPtr<IDWriteFontCollection> spFontCollection = default;
                self.pDWriteFontList2->GetFontCollection(spFontCollection.GetAddressOf()).ThrowOnError();
                this.fontCollection = ComObjectRef.CreateRef<IFontCollection>(spFontCollection).NotNull();
            }

            return this.fontCollection;
        }
    }

    /// <summary>
    /// index must be in [0, FontCount). A negative index is cast to a very large uint, so the
    /// native call rejects it and ThrowOnError throws.
    /// </summary>
    public IFont GetFont(int index)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFont> spFont = default;
        self.pDWriteFontList2->GetFont((uint) index, spFont.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFont>(spFont).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontList2 Create(IDWriteFontList2* pObject)
    {
        return new DWriteFontList2(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported. The local reference is released after
    /// wrapping.
    /// </summary>
    internal static DWriteFontList2? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontList2> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList2>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontList2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontList2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontList2> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList2>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Borrows the native pointer without AddRef. Dispose keeps the wrapper alive until the native
    /// call made through the pointer has finished.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontList2 self;

        public IDWriteFontList2* pDWriteFontList2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontList2*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontList2 self)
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
