/*
 * Wraps a native DirectWrite font family by extending the font-list wrapper, since the family
 * pointer is passed up to the base as a list pointer. It adds the family's localized names, cached
 * on first access and freed in Dispose, plus lookups that select fonts by weight, stretch and
 * style. AcquireSelfHandle, TryCreate and TryCreateProxy are redeclared with new, so code in this
 * class gets a handle typed as IDWriteFontFamily. Inherited list members keep using the base
 * handle on the same native object.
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

[ComObjectRefImpl<IDWriteFontFamily>]
internal unsafe class DWriteFontFamily
    : DWriteFontList, IFontFamily
{
    private ILocalizedStrings? familyNames;

    /// <summary>
    /// The pointer can be passed up as an IDWriteFontList because IDWriteFontFamily derives from
    /// that interface, so the inherited count, font and collection members work on it unchanged.
    /// </summary>
    public DWriteFontFamily(IDWriteFontFamily* pObject)
        : base((IDWriteFontList*) pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Frees only this class's cached names; the base Dispose then frees its own cached
        // collection.
        DisposableUtil.Free(ref this.familyNames, disposing);

        base.Dispose(disposing);
    }

    public ILocalizedStrings FamilyNames
    {
        get
        {
            using var self = AcquireSelfHandle();

            // The first access fetches the localized family names and caches them, so later reads
            // make no native call.
            if (this.familyNames is null)
            {
                using ComPtr<IDWriteLocalizedStrings> spFamilyNames = default;
                self.pDWriteFontFamily->GetFamilyNames(spFamilyNames.GetAddressOf()).ThrowOnError();
                this.familyNames = ComObjectRef.CreateRef<ILocalizedStrings>(spFamilyNames).NotNull();
            }

            return this.familyNames;
        }
    }

    public IFont GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFont> spMatchingFont = default;
        // Weight, stretch and style are cast straight to their DWRITE enums, so the managed values
        // must match the native numbering. Each call returns a new font wrapper.
        self.pDWriteFontFamily->GetFirstMatchingFont((TerraFX.Interop.DirectX.DWRITE_FONT_WEIGHT)weight, (TerraFX.Interop.DirectX.DWRITE_FONT_STRETCH)stretch, (TerraFX.Interop.DirectX.DWRITE_FONT_STYLE)style, spMatchingFont.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFont>(spMatchingFont).NotNull();
    }

    public IFontList GetMatchingFonts(FontWeight weight, FontStretch stretch, FontStyle style)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontList> spMatchingFonts = default;
        // Returns a new list wrapper on each call; unlike FamilyNames, the result isn't cached.
        self.pDWriteFontFamily->GetMatchingFonts((TerraFX.Interop.DirectX.DWRITE_FONT_WEIGHT)weight, (TerraFX.Interop.DirectX.DWRITE_FONT_STRETCH)stretch, (TerraFX.Interop.DirectX.DWRITE_FONT_STYLE)style, spMatchingFonts.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontList>(spMatchingFonts).NotNull();
    }

    /// <summary>
    /// The new modifier hides the base method only when the call is resolved on this class. Calls
    /// made through a DWriteFontList reference still get the base handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontFamily Create(IDWriteFontFamily* pObject)
    {
        return new DWriteFontFamily(pObject);
    }

    internal static new DWriteFontFamily? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontFamily> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFamily>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontFamily* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontFamilyProxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontFamily> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFamily>(), (void**) spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The same borrowed-pointer scope as in the base class, typed for the family interface; the
    /// pointer is valid only inside the using block.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontFamily self;

        public IDWriteFontFamily* pDWriteFontFamily
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFamily*) this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontFamily self)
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
