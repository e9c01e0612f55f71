/*
 * Extends the query reader wrapper so it can also store a named metadata value through a native
 * WIC metadata query writer. SetMetadataByName converts the managed value to a PROPVARIANT, pins
 * the name and passes both to the native writer, throwing on any failing HRESULT. The hiding
 * AcquireSelfHandle and SelfHandle give this class's members the writer pointer. Inherited reader
 * members keep using the base handle over the same native object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataQueryWriter>]
internal partial class WICMetadataQueryWriter
    : WICMetadataQueryReader,
      IMetadataQueryWriter
{
    public unsafe WICMetadataQueryWriter(IWICMetadataQueryWriter* pObject)
        : base((IWICMetadataQueryReader*)pObject)
    {
    }

    public unsafe void SetMetadataByName(string name, object value)
    {
        using SelfHandle handle = AcquireSelfHandle();

        using var propValueNative = new CComPropVariant();
        HRESULT hr = VariantConverter.ToNative(value, &propValueNative.value);
        // A value that cannot be converted throws here, before the native writer is touched; the
        // using clears the PROPVARIANT on every exit path.
        hr.ThrowOnError();

        // Pinning gives the native call a null-terminated UTF-16 pointer to the string's
        // characters.
        fixed (char* pName = name)
        {
            using var exceptionTunnel = new ExceptionTunnel();
            hr = handle.pWICMetadataQueryWriter->SetMetadataByName(pName, &propValueNative.value);
            exceptionTunnel.ThrowOnError(hr);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe WICMetadataQueryWriter Create(IWICMetadataQueryWriter* pObject)
    {
        return new WICMetadataQueryWriter(pObject);
    }

    /// <summary>
    /// Hides the base TryCreate so that this type queries for the writer interface; an object that
    /// only supports reading yields null.
    /// </summary>
    internal static new unsafe WICMetadataQueryWriter? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICMetadataQueryWriter>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataQueryWriter>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataQueryWriter* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataQueryWriterProxy(innerRef, pObject, proxyOptions);
    }

    internal static new unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICMetadataQueryWriter>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataQueryWriter>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject, proxyOptions)
            : null;
    }

    protected new readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataQueryWriter self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataQueryWriter self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IWICMetadataQueryWriter* pWICMetadataQueryWriter
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataQueryWriter*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
