/*
 * Wraps a native in-memory font file loader, which turns bytes in memory into font file references
 * and reports how many it has made. Both members first take a SelfHandle, which throws on a
 * disposed wrapper and exposes the native pointer without adding a reference, keeping the wrapper
 * reachable until the scope ends. Managed arguments are unwrapped into native pointers held by
 * ComPtr locals that release their references on return. The static factory methods mirror the
 * glyph-run wrapper: Create and CreateProxy wrap a pointer directly, while the Try forms query for
 * the interface and return null when it is absent.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Diagnostics;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteInMemoryFontFileLoader, which makes font files of bytes in memory.
/// </summary>
[ComObjectRefImpl<IDWriteInMemoryFontFileLoader>]
internal unsafe class DWriteInMemoryFontFileLoader
    : ComObjectRef,
      IInMemoryFontFileLoader
{
    public DWriteInMemoryFontFileLoader(IDWriteInMemoryFontFileLoader* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// With an ownerObject the loader keeps it and reads fontData in place, so the bytes must stay
    /// readable while it lives; without one the loader copies the bytes. The returned file is
    /// owned by the caller.
    /// </summary>
    public IFontFile CreateInMemoryFontFileReference(
        IDirectWriteFactory factory,
        ExtentPtr<byte> fontData,
        IObjectRef ownerObject)
    {
        // Only the factory is checked here; ownerObject goes straight to GetIUnknown.
        Validate.IsNotNull(factory, nameof(factory));

        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteFactory> spFactory = default;
        // Unwraps the managed factory to its native interface, which the loader needs to make the
        // file reference; failure throws.
        ComObject.GetIUnknown(factory, spFactory.GetAddressOf()).ThrowOnError();

        using ComPtr<IUnknown> spOwnerObject = default;
        // The owner's native IUnknown is what the loader keeps to decide whether fontData is read
        // in place or copied.
        ComObject.GetIUnknown(ownerObject, spOwnerObject.GetAddressOf()).ThrowOnError();

        using ComPtr<IDWriteFontFile> spFontFile = default;
        // The byte count is passed as uint; on success the native call writes a new font file into
        // spFontFile, and a failing HRESULT throws.
        self.pDWriteInMemoryFontFileLoader->CreateInMemoryFontFileReference(
            spFactory.Get(),
            fontData.Ptr,
            (uint)fontData.Length,
            spOwnerObject.Get(),
            spFontFile.GetAddressOf()).ThrowOnError();

        // Wraps the native file as an IFontFile; NotNull throws if no wrapper comes back, and
        // spFontFile drops its own reference when the method returns.
        return ComObjectRef.CreateRef<IFontFile>(spFontFile).NotNull();
    }

    /// <summary>
    /// IDWriteInMemoryFontFileLoader::GetFileCount, called through its vtable slot: how many
    /// files this loader has made.
    /// </summary>
    public int FileCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            var pObject = self.pDWriteInMemoryFontFileLoader;
            // Slot 5 is called as a function returning the count directly as uint, with no HRESULT
            // to check, and the result is cast to int.
            return (int)((delegate* unmanaged[MemberFunction]<IDWriteInMemoryFontFileLoader*, uint>)(pObject->lpVtbl[5]))(pObject);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        // Constructing the handle is what throws when the loader is already disposed.
        return new SelfHandle(this);
    }

    internal static DWriteInMemoryFontFileLoader Create(IDWriteInMemoryFontFileLoader* pObject)
    {
        return new DWriteInMemoryFontFileLoader(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteInMemoryFontFileLoader? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteInMemoryFontFileLoader> spObject = default;
        // spObject holds the reference QueryInterface adds and releases it on return, after Create
        // has built the wrapper.
        return pUnknown->QueryInterface(__uuidof<IDWriteInMemoryFontFileLoader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteInMemoryFontFileLoader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteInMemoryFontFileLoaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteInMemoryFontFileLoader> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteInMemoryFontFileLoader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A ref struct, so the handle cannot escape the method that took it.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteInMemoryFontFileLoader self;

        public IDWriteInMemoryFontFileLoader* pDWriteInMemoryFontFileLoader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteInMemoryFontFileLoader*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteInMemoryFontFileLoader self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Only keeps the wrapper reachable until this point; no reference is released.
            GC.KeepAlive(this.self);
        }
    }
}
