using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontFile. Nothing is cached, so each call reaches the native object.
/// </summary>
[ComObjectRefImpl<IDWriteFontFile>]
internal unsafe class DWriteFontFile
    : ComObjectRef,
      IFontFile
{
    public DWriteFontFile(IDWriteFontFile* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// Reports whether DirectWrite can use the file, its file and face types, and how many faces
    /// it holds.
    /// </summary>
    public FontFileAnalysis Analyze()
    {
        using var self = AcquireSelfHandle();

        BOOL isSupportedFontType;
        DWRITE_FONT_FILE_TYPE fontFileType;
        DWRITE_FONT_FACE_TYPE fontFaceType;
        uint numberOfFaces;
        self.pDWriteFontFile->Analyze(&isSupportedFontType, &fontFileType, &fontFaceType, &numberOfFaces).ThrowOnError();

        return new FontFileAnalysis(isSupportedFontType, (int)fontFileType, (FontFaceType)fontFaceType, (int)numberOfFaces);
    }

    /// <summary>
    /// The loader that reads this file; a new reference on each call, owned by the caller.
    /// </summary>
    public IFontFileLoader GetLoader()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFontFileLoader> spLoader = default;
        self.pDWriteFontFile->GetLoader(spLoader.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IFontFileLoader>(spLoader).NotNull();
    }

    /// <summary>
    /// The native key is owned by the font file, so it is copied into a new array that stays valid
    /// after this object is disposed.
    /// </summary>
    public ReadOnlyMemory<byte> GetReferenceKey()
    {
        using var self = AcquireSelfHandle();

        void* pKey = null;
        uint keySize = 0;
        self.pDWriteFontFile->GetReferenceKey(&pKey, &keySize).ThrowOnError();

        if (pKey == null || keySize == 0)
        {
            return ReadOnlyMemory<byte>.Empty;
        }

        return new ReadOnlySpan<byte>(pKey, checked((int)keySize)).ToArray();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontFile Create(IDWriteFontFile* pObject)
    {
        return new DWriteFontFile(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteFontFile? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontFile> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFile>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontFile* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontFileProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontFile> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFile>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The pointer is borrowed without AddRef. It is valid only while this handle keeps the wrapper
    /// alive and undisposed.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontFile self;

        public IDWriteFontFile* pDWriteFontFile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFile*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontFile self)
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
