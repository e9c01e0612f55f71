/*
 * Wraps a native DirectWrite font object behind the IFont interface and forwards each property and
 * method to the native pointer. Every member first opens a SelfHandle, which checks that the
 * wrapper is not disposed and keeps it reachable while the raw pointer is in use. Face names and
 * the font family are fetched once, cached in fields, and freed in Dispose. Every other query goes
 * to the native object on each call. Static factories either wrap a pointer directly or query an
 * IUnknown for IDWriteFont, returning null when it isn't supported.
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

[ComObjectRefImpl<IDWriteFont>]
internal unsafe class DWriteFont
    : ComObjectRef, IFont
{
    private ILocalizedStrings? faceNames;

    private IFontFamily? fontFamily;

    public DWriteFont(IDWriteFont* pObject)
        : base((IUnknown*) pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the lazily created wrappers before the base class handles this object's own
        // disposal.
        DisposableUtil.Free(ref this.faceNames, disposing);
        DisposableUtil.Free(ref this.fontFamily, disposing);

        base.Dispose(disposing);
    }

    public ILocalizedStrings FaceNames
    {
        get
        {
            using var self = AcquireSelfHandle();

            // The first access asks the native font for its face names and caches the wrapper, so
            // later calls return the same instance without another native call.
            if (this.faceNames is null)
            {
                using ComPtr<IDWriteLocalizedStrings> spFaceNames = default;
                self.pDWriteFont->GetFaceNames(spFaceNames.GetAddressOf()).ThrowOnError();
                this.faceNames = ComObjectRef.CreateRef<ILocalizedStrings>(spFaceNames).NotNull();
            }

            return this.faceNames;
        }
    }

    public IFontFamily FontFamily
    {
        get
        {
            using var self = AcquireSelfHandle();

            if (this.fontFamily is null)
            {
                using ComPtr<IDWriteFontFamily> spFontFamily = default;
                self.pDWriteFont->GetFontFamily(spFontFamily.GetAddressOf()).ThrowOnError();
                this.fontFamily = ComObjectRef.CreateRef<IFontFamily>(spFontFamily).NotNull();
            }

            return this.fontFamily;
        }
    }

    public FontMetrics Metrics
    {
        get
        {
            using var self = AcquireSelfHandle();
            DWRITE_FONT_METRICS result;
            // GetMetrics returns no HRESULT, so there is nothing to check; it fills the stack
            // struct directly.
            self.pDWriteFont->GetMetrics(&result);
            // Reinterprets the native struct in place instead of copying it field by field, which
            // is correct only while FontMetrics has the same size and layout as
            // DWRITE_FONT_METRICS.
            return Unsafe.As<DWRITE_FONT_METRICS, FontMetrics>(ref result);
        }
    }

    public FontSimulations Simulations
    {
        get
        {
            using var self = AcquireSelfHandle();
            // This cast, like those in the next three getters, depends on the managed enum using
            // the same numeric values as its native DWRITE counterpart.
            return (FontSimulations)self.pDWriteFont->GetSimulations();
        }
    }

    public FontStretch Stretch
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (FontStretch)self.pDWriteFont->GetStretch();
        }
    }

    public FontStyle Style
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (FontStyle)self.pDWriteFont->GetStyle();
        }
    }

    public FontWeight Weight
    {
        get
        {
            using var self = AcquireSelfHandle();
            return (FontWeight)self.pDWriteFont->GetWeight();
        }
    }

    public bool IsSymbolFont
    {
        get
        {
            using var self = AcquireSelfHandle();
            return self.pDWriteFont->IsSymbolFont();
        }
    }

    /// <summary>
    /// ucs4Value is a whole code point, so a character outside the basic plane such as 0x1F600 goes
    /// in as one value rather than as a surrogate pair. The native BOOL converts to true for any
    /// nonzero value.
    /// </summary>
    public bool HasCharacter(uint ucs4Value)
    {
        using var self = AcquireSelfHandle();
        BOOL exists;
        self.pDWriteFont->HasCharacter(ucs4Value, &exists).ThrowOnError();
        return exists;
    }

    public ILocalizedStrings? TryGetInformationalStrings(InformationalStringID informationalStringID)
    {
        using var self = AcquireSelfHandle();
        BOOL exists;
        ComPtr<IDWriteLocalizedStrings> spInformationalStrings = default;
        // A try/finally releases the local reference after CreateRef has run, on both the return
        // path and the exception path.
        try
        {
            self.pDWriteFont->GetInformationalStrings((TerraFX.Interop.DirectX.DWRITE_INFORMATIONAL_STRING_ID)informationalStringID, spInformationalStrings.GetAddressOf(), &exists).ThrowOnError();
            // Unlike the other factory calls, this result isn't passed through NotNull, which
            // matches the nullable return type.
            return ComObjectRef.CreateRef<ILocalizedStrings>(spInformationalStrings);
        }
        finally
        {
            spInformationalStrings.Dispose();
        }
    }

    public IFontFace CreateFontFace()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        // A new face wrapper is created on every call; unlike FaceNames and FontFamily, the result
        // isn't cached.
        self.pDWriteFont->CreateFontFace(spFontFace.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontFace>(spFontFace).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFont Create(IDWriteFont* pObject)
    {
        return new DWriteFont(pObject);
    }

    internal static DWriteFont? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFont> spObject = default;
        // On success the pointer is wrapped, and the local ComPtr then releases the reference that
        // QueryInterface added. On failure the method returns null instead of throwing.
        return pUnknown->QueryInterface(__uuidof<IDWriteFont>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFont* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFont> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFont>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A scope object that each member opens with using. Its constructor runs VerifyNotDisposed,
    /// and its Dispose calls GC.KeepAlive so the wrapper stays reachable until the native call
    /// finishes. As a ref struct it can't be stored on the heap or outlive the calling method.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFont self;

        /// <summary>
        /// The pointer is read without AddRef, so it is valid only while this handle's scope keeps
        /// the wrapper alive, and it must not be stored.
        /// </summary>
        public IDWriteFont* pDWriteFont
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFont*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFont self)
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
