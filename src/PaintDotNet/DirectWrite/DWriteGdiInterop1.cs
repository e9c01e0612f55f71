/*
 * Converts between DirectWrite fonts and GDI font descriptions, and gets a font face from a device
 * context. Three methods call native methods by index in the vtable, casting the slot to an
 * unmanaged function pointer with the argument types of the IDWriteGdiInterop method in that slot.
 * This works because IDWriteGdiInterop1 begins with IDWriteGdiInterop's methods, after IUnknown's
 * three. GdiLogFont is passed where a LOGFONTW is expected, so its layout must match. Each call's
 * HRESULT is turned into an exception by ThrowOnError, and every member works through a
 * SelfHandle.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Gdi;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteGdiInterop1, which converts between DirectWrite fonts and GDI's
/// LOGFONT. The LOGFONT members are called through their vtable slots of IDWriteGdiInterop.
/// </summary>
[ComObjectRefImpl<IDWriteGdiInterop1>]
internal unsafe class DWriteGdiInterop1
    : ComObjectRef,
      IDirectWriteGdiInterop
{
    public DWriteGdiInterop1(IDWriteGdiInterop1* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// IDWriteGdiInterop::CreateFontFromLOGFONT (slot 3). The font comes from the system font
    /// collection; a new reference, owned by the caller.
    /// </summary>
    public IFont CreateFontFromLogFont(in GdiLogFont logFont)
    {
        using var self = AcquireSelfHandle();
        // The pointer is borrowed without a new reference; it stays valid only while self is
        // undisposed.
        var pObject = self.pDWriteGdiInterop1;

        using ComPtr<IDWriteFont> spFont = default;
        // Copies the readonly input to a local so its address can be taken and handed to native
        // code without pinning, and so the caller's value cannot be written.
        GdiLogFont logFontCopy = logFont;
        ((HRESULT)((delegate* unmanaged[MemberFunction]<IDWriteGdiInterop1*, LOGFONTW*, IDWriteFont**, int>)(pObject->lpVtbl[3]))(
            pObject,
            (LOGFONTW*)&logFontCopy,
            spFont.GetAddressOf())).ThrowOnError();

        // The ComPtr drops its reference on return, after CreateRef has wrapped the font.
        return ComObjectRef.CreateRef<IFont>(spFont).NotNull();
    }

    /// <summary>
    /// IDWriteGdiInterop::ConvertFontToLOGFONT (slot 4). isSystemFont tells whether the font is
    /// in the system font collection.
    /// </summary>
    public GdiLogFont ConvertFontToLogFont(IFont font, out bool isSystemFont)
    {
        Validate.IsNotNull(font, nameof(font));

        using var self = AcquireSelfHandle();
        var pObject = self.pDWriteGdiInterop1;

        using ComPtr<IDWriteFont> spFont = default;
        // Fails and throws when the given font has no native IDWriteFont behind it.
        ComObject.GetIUnknown(font, spFont.GetAddressOf()).ThrowOnError();

        // Zeroed first so that a failed call leaves no stack garbage; on failure ThrowOnError
        // throws anyway.
        GdiLogFont logFont = default;
        // The native out parameter is a Win32 BOOL, which is four bytes, so it cannot be a C#
        // bool, which is one byte.
        BOOL isSystemFontNative = false;
        ((HRESULT)((delegate* unmanaged[MemberFunction]<IDWriteGdiInterop1*, IDWriteFont*, LOGFONTW*, BOOL*, int>)(pObject->lpVtbl[4]))(
            pObject,
            spFont.Get(),
            (LOGFONTW*)&logFont,
            &isSystemFontNative)).ThrowOnError();

        // Any nonzero BOOL value becomes true.
        isSystemFont = isSystemFontNative;
        return logFont;
    }

    /// <summary>
    /// IDWriteGdiInterop::ConvertFontFaceToLOGFONT (slot 5).
    /// </summary>
    public GdiLogFont ConvertFontFaceToLogFont(IFontFace font)
    {
        Validate.IsNotNull(font, nameof(font));

        using var self = AcquireSelfHandle();
        var pObject = self.pDWriteGdiInterop1;

        using ComPtr<IDWriteFontFace> spFontFace = default;
        ComObject.GetIUnknown(font, spFontFace.GetAddressOf()).ThrowOnError();

        // Filled in by the native call; only the font face is converted, so there is no system
        // font flag here.
        GdiLogFont logFont = default;
        ((HRESULT)((delegate* unmanaged[MemberFunction]<IDWriteGdiInterop1*, IDWriteFontFace*, LOGFONTW*, int>)(pObject->lpVtbl[5]))(
            pObject,
            spFontFace.Get(),
            (LOGFONTW*)&logFont)).ThrowOnError();

        return logFont;
    }

    /// <summary>
    /// The face of the font selected into the device context; a new reference, owned by the
    /// caller.
    /// </summary>
    public IFontFace CreateFontFaceFromHdc(IntPtr hdc)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFace> spFontFace = default;
        // The IntPtr is wrapped as an HDC without any check; a font must be selected into that
        // device context.
        self.pDWriteGdiInterop1->CreateFontFaceFromHdc(new HDC((void*)hdc), spFontFace.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontFace>(spFontFace).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteGdiInterop1 Create(IDWriteGdiInterop1* pObject)
    {
        return new DWriteGdiInterop1(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteGdiInterop1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteGdiInterop1> spObject = default;
        // Null when the object does not answer QueryInterface for IDWriteGdiInterop1.
        return pUnknown->QueryInterface(__uuidof<IDWriteGdiInterop1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteGdiInterop1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteGdiInterop1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteGdiInterop1> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteGdiInterop1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
    {
        private readonly DWriteGdiInterop1 self;

        public IDWriteGdiInterop1* pDWriteGdiInterop1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteGdiInterop1*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteGdiInterop1 self)
        {
            // Fails early on a disposed wrapper, so no vtable slot is read from a released object.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper alive to the end of the using scope, which covers the vtable calls
            // made through the borrowed pointer.
            GC.KeepAlive(this.self);
        }
    }
}
