/*
 * Wraps a native font set and exposes how many fonts it holds. The count is read from the native
 * object on each access, through a SelfHandle that checks disposal first and keeps the wrapper
 * alive while its raw pointer is in use. Create, TryCreate and the proxy pair give the same
 * creation paths as the other DirectWrite wrappers.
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
/// Wraps a native IDWriteFontSet1, a set of fonts built by a font set builder.
/// </summary>
[ComObjectRefImpl<IDWriteFontSet1>]
internal unsafe class DWriteFontSet1
    : ComObjectRef,
      IFontSet
{
    public DWriteFontSet1(IDWriteFontSet1* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public int FontCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            // The native count is unsigned and is cast to int without a check.
            return (int)self.pDWriteFontSet1->GetFontCount();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static DWriteFontSet1 Create(IDWriteFontSet1* pObject)
    {
        return new DWriteFontSet1(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteFontSet1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontSet1> spObject = default;
        // Succeeds for any object that answers QueryInterface for IDWriteFontSet1; otherwise null.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontSet1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontSet1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontSet1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontSet1> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteFontSet1>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Only members of this class and derived classes can take the handle, always inside a using
    /// scope.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DWriteFontSet1 self;

        public IDWriteFontSet1* pDWriteFontSet1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontSet1*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontSet1 self)
        {
            // Runs before the pointer is read, so a disposed wrapper fails here rather than in
            // native code.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Disposing the handle releases nothing; it only keeps the wrapper reachable up to
            // this point.
            GC.KeepAlive(this.self);
        }
    }
}
