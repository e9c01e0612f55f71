/*
 * Wraps a native font file loader so that it can be handed around and passed back to the factory
 * like any other DirectWrite object. Create wraps a pointer already known to be of this type,
 * TryCreate first asks an IUnknown for the interface, and the proxy pair does the same around an
 * inner reference. Every native call goes through a SelfHandle taken inside a using scope.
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
/// Wraps a native IDWriteFontFileLoader. The interface has no members of its own here; the
/// wrapper is passed back to the factory to register or unregister the loader.
/// </summary>
[ComObjectRefImpl<IDWriteFontFileLoader>]
internal unsafe class DWriteFontFileLoader
    : ComObjectRef,
      IFontFileLoader
{
    public DWriteFontFileLoader(IDWriteFontFileLoader* pObject)
        : base((IUnknown*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontFileLoader Create(IDWriteFontFileLoader* pObject)
    {
        return new DWriteFontFileLoader(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteFontFileLoader? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontFileLoader> spObject = default;
        // On failure QueryInterface leaves the output null and null is returned; either way
        // spObject releases its own reference when the method returns.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFileLoader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontFileLoader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontFileLoaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontFileLoader> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFileLoader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// A stack-only borrow of the wrapper for one using scope, so the raw pointer cannot outlive
    /// the call that took it.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontFileLoader self;

        public IDWriteFontFileLoader* pDWriteFontFileLoader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFileLoader*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontFileLoader self)
        {
            // Checked once when the handle is made, before any member reads the native pointer.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // The pointer is read without a new reference, so the wrapper is kept reachable until
            // here, the end of the using scope.
            GC.KeepAlive(this.self);
        }
    }
}
