/*
 * Wraps a native DirectWrite localized-strings COM object so that managed code can read how many
 * entries it holds and, for each index, the entry's locale name and text. Every member first takes
 * a SelfHandle. The handle checks that the wrapper is not disposed and keeps it reachable until
 * the native call returns, and the member then reads the raw pointer without adding a reference.
 * Each string is read in two native steps: first its length, then the text, written straight into
 * a newly allocated string. Static helpers build either the wrapper or a proxy from a raw pointer,
 * or from a QueryInterface that yields null when the interface is missing.
 */
using System.Buffers;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PointerToolkit;
using static System.Runtime.InteropServices.CallingConvention;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.IID;
using static TerraFX.Interop.Windows.Windows;
using HRESULT = System.Int32;
using BOOL = System.Boolean;

using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
namespace PaintDotNet.DirectWrite;
/// <inheritdoc/>
[ComObjectRefImpl<IDWriteLocalizedStrings>]
internal partial class DWriteLocalizedStrings
    : ComObjectRef,
        ILocalizedStrings
{
    /// <summary>
    /// Initializes a <see cref="DWriteLocalizedStrings"/> instance that wraps the specified unmanaged <see cref="IDWriteLocalizedStrings"/> value.
    /// </summary>
    public unsafe DWriteLocalizedStrings(IDWriteLocalizedStrings* pObject) : base(pObject)
    {
    }
    /// <inheritdoc/>
    public unsafe int Count
    {
        get
        {
            // The using scope covers the native call, so the wrapper cannot be collected while its
            // pointer is in use.
            using var self = AcquireSelfHandle();
            return (int)self.pDWriteLocalizedStrings->GetCount();
        }
    }
    /// <inheritdoc/>
    public unsafe string GetLocaleName(int index)
    {
        // The index is not range-checked here; a negative value cast to uint becomes huge (-1
        // gives 4294967295), and a failing result from the native call goes through ThrowOnError.
        using var self = AcquireSelfHandle();
        uint length;
        // The reported length leaves out the terminating null, which is why the buffer size passed
        // later is dst.Length + 1.
        self.pDWriteLocalizedStrings->GetLocaleNameLength((uint)index, &length)
            .ThrowOnError();
        // string.Create sizes the string exactly and runs the callback before returning, so the
        // outer handle still covers it. The raw pointer is wrapped with PtrOperators.__ptr because
        // pointer types cannot be tuple type arguments, and the static lambda cannot capture
        // locals. A length of 0 yields an empty string without calling the callback.
        return string.Create(
            (int)length,
            (p: PtrOperators.__ptr(self.pDWriteLocalizedStrings), index),
            static (dst, e) =>
            {
                // Pinning the new string's first char gives native code a writable buffer; the
                // extra slot counted in dst.Length + 1 is the terminator slot .NET keeps after a
                // string's characters.
                fixed (char* p = &dst.GetPinnableReference())
                {
                    e.p.Get()->GetLocaleName((uint)e.index, p, (uint)dst.Length + 1)
                        .ThrowOnError();
                }
            });
    }
    /// <inheritdoc/>
    public unsafe string GetString(int index)
    {
        using var self = AcquireSelfHandle();
        uint length;
        self.pDWriteLocalizedStrings->GetStringLength((uint)index, &length)
            .ThrowOnError();
        // An empty entry returns string.Empty without a second native call.
        if (length == 0)
        {
            return string.Empty;
        }
        return string.Create(
            (int)length,
            (p: PtrOperators.__ptr(self.pDWriteLocalizedStrings), index),
            static (dst, e) =>
            {
                fixed (char* p = &dst.GetPinnableReference())
                {
                    // As in GetLocaleName, the size includes room for the null terminator that the
                    // native call writes.
                    e.p.Get()->GetString((uint)e.index, p, (uint)dst.Length + 1)
                        .ThrowOnError();
                }
            });
    }

    /// <summary>
    /// Callers hold the result in a using so that Dispose, and with it GC.KeepAlive, runs after
    /// their last native call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    /// <summary>
    /// As a ref struct the handle lives only on the stack, so it cannot outlive the member that
    /// acquired it.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DWriteLocalizedStrings self;

        public unsafe IDWriteLocalizedStrings* pDWriteLocalizedStrings
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteLocalizedStrings*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteLocalizedStrings self)
        {
            // The disposed check runs before any pointer can be read through the handle.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe DWriteLocalizedStrings Create(IDWriteLocalizedStrings* pObject)
    {
        return new DWriteLocalizedStrings(pObject);
    }

    /// <summary>
    /// The ComPtr releases its reference when the using scope ends, after Create has run; an
    /// unsupported interface gives null.
    /// </summary>
    internal static unsafe DWriteLocalizedStrings? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteLocalizedStrings> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteLocalizedStrings>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteLocalizedStrings* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteLocalizedStringsProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Same query as TryCreate, but the result is wrapped in a proxy around innerRef instead.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteLocalizedStrings> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteLocalizedStrings>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
