/*
 * Wraps a native DirectWrite number-substitution COM object. It adds no members of its own beyond
 * construction, the SelfHandle lifetime helper and the static factories, so instances serve as
 * INumberSubstitution values that carry the native pointer. The factories either wrap a given
 * pointer or first call QueryInterface on an IUnknown and return null when the interface is not
 * supported. The proxy variants wrap the pointer together with an inner object reference and proxy
 * options.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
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
[ComObjectRefImpl<IDWriteNumberSubstitution>]
internal class DWriteNumberSubstitution
    : ComObjectRef,
        INumberSubstitution
{
    /// <summary>
    /// Initializes a <see cref="DWriteNumberSubstitution"/> instance that wraps the specified unmanaged <see cref="IDWriteNumberSubstitution"/> value.
    /// </summary>
    public unsafe DWriteNumberSubstitution(IDWriteNumberSubstitution* pObject) : base(pObject)
    {
    }

    /// <summary>
    /// The handle must be disposed through using so that the wrapper stays reachable until the
    /// native work ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    /// <summary>
    /// Being a ref struct, the handle cannot be stored on the heap or outlive its caller's frame.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DWriteNumberSubstitution self;

        public unsafe IDWriteNumberSubstitution* pDWriteNumberSubstitution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteNumberSubstitution*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteNumberSubstitution self)
        {
            // This throws before any pointer is exposed if the wrapper is already disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe DWriteNumberSubstitution Create(IDWriteNumberSubstitution* pObject)
    {
        return new DWriteNumberSubstitution(pObject);
    }

    /// <summary>
    /// The ComPtr holds the queried reference only until the using scope ends; a failed query
    /// returns null.
    /// </summary>
    internal static unsafe DWriteNumberSubstitution? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteNumberSubstitution> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteNumberSubstitution>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteNumberSubstitution* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteNumberSubstitutionProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// This matches TryCreate but builds a proxy over innerRef with the given options.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteNumberSubstitution> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWriteNumberSubstitution>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
