/*
 * Collects font files into a new font set. A caller adds files with AddFontFile, one or more
 * times, and then calls CreateFontSet, which builds a set from the files added up to that point.
 * Each member first takes a SelfHandle, which checks that the wrapper is not disposed and keeps it
 * alive while the native pointer is in use. Create, TryCreate and the proxy pair match the other
 * DirectWrite wrappers.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontSetBuilder1, which collects font files into a font set.
/// </summary>
[ComObjectRefImpl<IDWriteFontSetBuilder1>]
internal unsafe class DWriteFontSetBuilder1
    : ComObjectRef,
      IFontSetBuilder
{
    public DWriteFontSetBuilder1(IDWriteFontSetBuilder1* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// Adds every font of the file to the set being built.
    /// </summary>
    public void AddFontFile(IFontFile fontFile)
    {
        // A null file is rejected here, before the handle is taken or any native call is made.
        Validate.IsNotNull(fontFile, nameof(fontFile));

        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFile> spFontFile = default;
        // Gets the native IDWriteFontFile behind the wrapper; when fontFile has none, this fails
        // and throws before the builder is touched.
        ComObject.GetIUnknown(fontFile, spFontFile.GetAddressOf()).ThrowOnError();
        // A failure from the native builder, such as an unsupported file, surfaces as an exception
        // here.
        self.pDWriteFontSetBuilder1->AddFontFile(spFontFile.Get()).ThrowOnError();
    }

    /// <summary>
    /// Creates a set of the fonts added so far; a new reference, owned by the caller.
    /// </summary>
    public IFontSet CreateFontSet()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontSet> spFontSet = default;
        // The set is built from the builder's current contents, so files added later are not in
        // this set.
        self.pDWriteFontSetBuilder1->CreateFontSet(spFontSet.GetAddressOf()).ThrowOnError();
        // CreateRef wraps the native set, and the local ComPtr releases its own reference on
        // return.
        return ComObjectRef.CreateRef<IFontSet>(spFontSet).NotNull();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontSetBuilder1 Create(IDWriteFontSetBuilder1* pObject)
    {
        return new DWriteFontSetBuilder1(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteFontSetBuilder1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontSetBuilder1> spObject = default;
        // Null when the object does not answer QueryInterface for IDWriteFontSetBuilder1.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontSetBuilder1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontSetBuilder1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontSetBuilder1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontSetBuilder1> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontSetBuilder1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontSetBuilder1 self;

        public IDWriteFontSetBuilder1* pDWriteFontSetBuilder1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontSetBuilder1*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontSetBuilder1 self)
        {
            // Fails early when the builder was disposed, before a native method is called.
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
