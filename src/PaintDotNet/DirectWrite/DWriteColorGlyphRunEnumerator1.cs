/*
 * Wraps a native IDWriteColorGlyphRunEnumerator1 pointer in a managed ComObjectRef. MoveNext goes
 * through a SelfHandle, which first checks that the wrapper is not disposed and then keeps it
 * alive across the native call. A single managed IFontFace is cached, keyed by the raw native font
 * face pointer, and a lock guards the cache. Static Create and TryCreate methods build the
 * wrapper, and CreateProxy and TryCreateProxy build a proxy. The Try variants first QueryInterface
 * an IUnknown and return null if it does not support the interface. Only forward enumeration is
 * supported.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

[ComObjectRefImpl<IDWriteColorGlyphRunEnumerator1>]
internal partial class DWriteColorGlyphRunEnumerator1
    : ComObjectRef,
      IColorGlyphRunEnumerator
{
    /// <summary>
    /// Together with pCurrentFontFace, holds a one-entry cache: the managed face and the native
    /// pointer it was made from. Both must change together.
    /// </summary>
    private IFontFace? currentFontFace = null;
    private unsafe IDWriteFontFace* pCurrentFontFace = null;

    /// <summary>
    /// Guards both cache fields, so a check and a replacement in GetOrCreateFontFace cannot
    /// interleave with another thread.
    /// </summary>
    private readonly Lock sync = new Lock();

    public unsafe DWriteColorGlyphRunEnumerator1(IDWriteColorGlyphRunEnumerator1* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// Frees the cached managed face and forgets the raw key, so that no stale pointer can match
    /// after disposal.
    /// </summary>
    protected override unsafe void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.currentFontFace, disposing);
        this.pCurrentFontFace = null;

        base.Dispose(disposing);
    }

    /// <summary>
    /// Advances the native enumerator. A failing HRESULT throws, and otherwise the native BOOL says
    /// whether another run exists.
    /// </summary>
    public unsafe bool MoveNext()
    {
        using SelfHandle handle = AcquireSelfHandle();

        BOOL hasRun;
        handle.pDWriteColorGlyphRunEnumerator1->MoveNext(&hasRun).ThrowOnError();
        return hasRun;
    }

    /// <summary>
    /// The non-generic Current and Reset both throw NotSupportedException, so enumeration cannot
    /// restart or box the current value.
    /// </summary>
    object System.Collections.IEnumerator.Current => throw new System.NotSupportedException();
    void System.Collections.IEnumerator.Reset() => throw new System.NotSupportedException();

    /// <summary>
    /// Reuses the cached face while the same native pointer keeps arriving. For the pointer
    /// sequence A, A, B, it creates a face for A, returns that same face again, then disposes it
    /// and creates one for B. Callers must therefore not hold a returned face past a later call
    /// that passes a different pointer.
    /// </summary>
    private unsafe IFontFace GetOrCreateFontFace(IDWriteFontFace* pDWFontFace)
    {
        using UnsafeObjectRef thisRef = this.CreateUnsafeRef();

        using (sync.EnterScope())
        {
            if (this.currentFontFace is null || this.pCurrentFontFace != pDWFontFace)
            {
                DisposableUtil.Free(ref this.currentFontFace);
                this.currentFontFace = ComObjectRef.CreateRef<IFontFace>(pDWFontFace).NotNull();
                this.pCurrentFontFace = pDWFontFace;
            }

            return this.currentFontFace;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    /// <summary>
    /// A short-lived handle that exposes the raw interface pointer while keeping its owner
    /// reachable.
    /// </summary>
    protected readonly ref struct SelfHandle
        : System.IDisposable
    {
        private readonly DWriteColorGlyphRunEnumerator1 self;

        public unsafe IDWriteColorGlyphRunEnumerator1* pDWriteColorGlyphRunEnumerator1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteColorGlyphRunEnumerator1*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteColorGlyphRunEnumerator1 self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper from being finalized in the middle of a native call that uses its
            // pointer.
            System.GC.KeepAlive(this.self);
        }
    }

    internal static unsafe DWriteColorGlyphRunEnumerator1 Create(IDWriteColorGlyphRunEnumerator1* pObject)
    {
        return new DWriteColorGlyphRunEnumerator1(pObject);
    }

    internal static unsafe DWriteColorGlyphRunEnumerator1? TryCreate(IUnknown* pUnknown)
    {
        using var spInterface = DisposableUtil.New<ComPtr<IDWriteColorGlyphRunEnumerator1>>();

        HRESULT hr = pUnknown->QueryInterface(IID.Get<IDWriteColorGlyphRunEnumerator1>(), spInterface.AsVoidPointerRef());
        // A QueryInterface failure gives null instead of an exception. The local ComPtr is
        // disposed when the method returns, after Create has received the pointer.
        return hr.SUCCEEDED ? Create(spInterface.Get()) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteColorGlyphRunEnumerator1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteColorGlyphRunEnumerator1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spInterface = DisposableUtil.New<ComPtr<IDWriteColorGlyphRunEnumerator1>>();

        HRESULT hr = pUnknown->QueryInterface(IID.Get<IDWriteColorGlyphRunEnumerator1>(), spInterface.AsVoidPointerRef());
        // Behaves the same way as TryCreate, but the result is a proxy tied to innerRef.
        return hr.SUCCEEDED ? CreateProxy(innerRef, spInterface.Get(), proxyOptions) : null;
    }
}
