/*
 * Wraps a native IDWriteTypography so managed code can count, add and read font features. Every
 * member first takes a SelfHandle, which checks that the wrapper is not disposed, exposes the raw
 * pointer and keeps the wrapper reachable until the call ends. Font features cross the boundary by
 * reinterpreting memory between FontFeature and DWRITE_FONT_FEATURE, with no field-by-field
 * conversion. The static factories query an IUnknown for the interface and return null when it is
 * not supported.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteTypography, a list of OpenType font features applied to a text range.
/// </summary>
[ComObjectRefImpl<IDWriteTypography>]
internal unsafe class DWriteTypography
    : ComObjectRef,
      ITypography
{
    public DWriteTypography(IDWriteTypography* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// IDWriteTypography::GetFontFeatureCount, called through its vtable slot.
    /// </summary>
    public int FontFeatureCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            var pObject = self.pDWriteTypography;
            // The native count is unsigned, and the cast to int assumes it stays below
            // int.MaxValue.
            return (int)((delegate* unmanaged[MemberFunction]<IDWriteTypography*, uint>)(pObject->lpVtbl[4]))(pObject);
        }
    }

    /// <summary>
    /// FontFeature has the layout of DWRITE_FONT_FEATURE (name tag, then parameter).
    /// </summary>
    public void AddFontFeature(FontFeature fontFeature)
    {
        using var self = AcquireSelfHandle();
        // The feature is copied by value into the call, so a later change to the caller's struct
        // does not affect what was added.
        self.pDWriteTypography->AddFontFeature(*(DWRITE_FONT_FEATURE*)&fontFeature).ThrowOnError();
    }

    public FontFeature GetFontFeature(int index)
    {
        using var self = AcquireSelfHandle();
        DWRITE_FONT_FEATURE fontFeature;
        // The index is cast to uint without a range check, and ThrowOnError turns any failing
        // HRESULT into an exception before the uninitialized local can be returned.
        self.pDWriteTypography->GetFontFeature((uint)index, &fontFeature).ThrowOnError();
        // The filled native struct is read back as a FontFeature and returned as a copy.
        return *(FontFeature*)&fontFeature;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteTypography Create(IDWriteTypography* pObject)
    {
        return new DWriteTypography(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteTypography? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteTypography> spObject = default;
        // A failed QueryInterface yields null instead of throwing, so callers can use this to test
        // whether the interface is supported.
        return pUnknown->QueryInterface(__uuidof<IDWriteTypography>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteTypography* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteTypographyProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteTypography> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteTypography>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The pointer is borrowed without AddRef. It is valid only while this handle keeps the wrapper
    /// alive and undisposed.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteTypography self;

        public IDWriteTypography* pDWriteTypography
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteTypography*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteTypography self)
        {
            // The disposal check runs when the handle is made, so a disposed wrapper throws before
            // any native pointer is read.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using block ends, so it cannot be collected
            // while its borrowed pointer is in use.
            GC.KeepAlive(this.self);
        }
    }
}
