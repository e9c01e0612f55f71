/*
 * Wraps a native DirectWrite font list behind IFontList and exposes its count, fonts by index, and
 * the collection the list belongs to. The collection wrapper is created on first access, cached in
 * a field and freed in Dispose, while each GetFont call returns a fresh wrapper. Members work
 * through a SelfHandle scope that checks disposal and keeps the wrapper reachable while the
 * borrowed native pointer is used. DWriteFontFamily derives from this class, so this cached state
 * is also shared by family wrappers.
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

[ComObjectRefImpl<IDWriteFontList>]
internal unsafe class DWriteFontList
    : ComObjectRef, IFontList
{
    private IFontCollection? fontCollection;

    public DWriteFontList(IDWriteFontList* pObject)
        : base((IUnknown*) pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Subclasses free their own cached state and then call this, so the collection wrapper is
        // released after theirs and before the base class disposal.
        DisposableUtil.Free(ref this.fontCollection, disposing);

        base.Dispose(disposing);
    }

    public int FontCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The unsigned native count is cast to int, which relies on it staying at or below
            // int.MaxValue.
            return (int) self.pDWriteFontList->GetFontCount();
        }
    }

    public IFontCollection FontCollection
    {
        get
        {
            using var self = AcquireSelfHandle();

            // The first access asks for the owning collection and caches the wrapper, so repeated
            // reads return the same instance.
            if (this.fontCollection is null)
            {
                using ComPtr<IDWriteFontCollection> spFontCollection = default;
                self.pDWriteFontList->GetFontCollection(spFontCollection.GetAddressOf()).ThrowOnError();
                this.fontCollection = ComObjectRef.CreateRef<IFontCollection>(spFontCollection).NotNull();
            }

            return this.fontCollection;
        }
    }

    public IFont GetFont(int index)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFont> spFont = default;
        // A negative index wraps to a large unsigned value, for example -1 becomes 4294967295. The
        // native call rejects it, and ThrowOnError handles that failed HRESULT.
        self.pDWriteFontList->GetFont((uint) index, spFont.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFont>(spFont).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontList Create(IDWriteFontList* pObject)
    {
        return new DWriteFontList(pObject);
    }

    internal static DWriteFontList? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontList> spObject = default;
        // Wraps the pointer only if the object answers QueryInterface for IDWriteFontList;
        // otherwise it returns null.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontList* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontListProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontList> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontList>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The handle holds the wrapper itself, not an extra native reference. Its Dispose only keeps
    /// the wrapper reachable, so it releases nothing.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontList self;

        public IDWriteFontList* pDWriteFontList
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontList*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontList self)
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
