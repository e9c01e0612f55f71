/*
 * Wraps a native WIC metadata reader, exposing its format, handler info, item count, items by
 * index and lookup of a value by schema and id. Every member acquires a SelfHandle first, so calls
 * on a disposed wrapper fail before any native access. Values that come back as PROPVARIANTs are
 * converted to managed objects and then offered to WIC.TryUpcastValueRefInPlace for the writer and
 * reader interfaces. GetItemByIndex and the property getters throw on a failing HRESULT, whereas
 * TryGetValue reports any conversion or native failure as false. The handler info wrapper is
 * created once and kept until Dispose.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICMetadataReader>]
internal class WICMetadataReader
    : ComObjectRef,
      IMetadataReader
{
    public unsafe WICMetadataReader(IWICMetadataReader* pObject)
        : base((IUnknown*)pObject)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // The cached handler info goes to DisposableUtil.Free before base.Dispose runs for the
        // native reader.
        DisposableUtil.Free(ref this.handlerInfo, disposing);

        base.Dispose(disposing);
    }

    public unsafe MetadataFormat MetadataFormat
    {
        get
        {
            using SelfHandle handle = AcquireSelfHandle();

            Guid result;

            using var exceptionTunnel = new ExceptionTunnel();

            HRESULT hr = handle.pWICMetadataReader->GetMetadataFormat(&result);
            exceptionTunnel.ThrowOnError(hr);

            return Unsafe.BitCast<Guid, MetadataFormat>(result);
        }
    }

    private IMetadataHandlerInfo? handlerInfo;

    public unsafe IMetadataHandlerInfo HandlerInfo
    {
        get
        {
            // The handle is acquired before the cache check, so a disposed reader throws even when
            // the handler info is already cached.
            using var handle = AcquireSelfHandle();

            if (this.handlerInfo is null)
            {
                using var spHandlerInfo = default(ComPtr<IWICMetadataHandlerInfo>);
                HRESULT hr = handle.pWICMetadataReader->GetMetadataHandlerInfo(spHandlerInfo.GetAddressOf());
                hr.ThrowOnError();

                // CreateRef wraps the native handler info before the local ComPtr releases its own
                // reference at the end of this block. The wrapper is cached, so later reads skip
                // the native call.
                this.handlerInfo = ComObjectRef
                    .CreateRef<IMetadataHandlerInfo>(spHandlerInfo)
                    .NotNull();
            }

            return handlerInfo;
        }
    }

    public unsafe int Count
    {
        get
        {
            using SelfHandle handle = AcquireSelfHandle();

            uint count;
            using var exceptionTunnel = new ExceptionTunnel();

            HRESULT hr = handle.pWICMetadataReader->GetCount(&count);
            exceptionTunnel.ThrowOnError(hr);

            // The cast is unchecked by default, so a native count above int.MaxValue would come
            // out negative.
            return (int)count;
        }
    }

    public unsafe IMetadataItem GetItemByIndex(int index)
    {
        using SelfHandle handle = AcquireSelfHandle();

        using var propSchemaNative = new CComPropVariant();
        using var propIdNative = new CComPropVariant();
        using var propValueNative = new CComPropVariant();
        using var exceptionTunnel = new ExceptionTunnel();

        // A negative index is cast to uint here rather than checked; for example, -1 reaches the
        // native call as 4294967295.
        HRESULT hr = handle.pWICMetadataReader->GetValueByIndex(
            (uint)index,
            &propSchemaNative.value,
            &propIdNative.value,
            &propValueNative.value);
        exceptionTunnel.ThrowOnError(hr);

        // Each PROPVARIANT is converted to a managed object while it is still alive; the usings
        // clear all three when the method returns.
        object? schema = VariantConverter.FromNative(&propSchemaNative.value);
        object? id = VariantConverter.FromNative(&propIdNative.value);
        object? value = VariantConverter.FromNative(&propValueNative.value);
        // value is passed by ref, so either call may replace it. The writer attempt runs first,
        // and the reader attempt sees its result.
        WIC.TryUpcastValueRefInPlace<IMetadataWriter>(ref value);
        WIC.TryUpcastValueRefInPlace<IMetadataReader>(ref value);

        return new MetadataItem(in schema, in id, in value);
    }

    public unsafe bool TryGetValue(object schema, object id, out object? value)
    {
        using SelfHandle handle = AcquireSelfHandle();

        using var schemaNative = new CComPropVariant();
        // A schema or id that cannot be converted yields false instead of an exception; any
        // PROPVARIANT already converted is still cleared by its using.
        if (VariantConverter.ToNative(schema, &schemaNative.value).FAILED)
        {
            value = null;
            return false;
        }

        using var idNative = new CComPropVariant();
        if (VariantConverter.ToNative(id, &idNative.value).FAILED)
        {
            value = null;
            return false;
        }

        using var valueNative = new CComPropVariant();
        // No ExceptionTunnel is used here: any failing HRESULT from the native lookup, whatever
        // its cause, is reported as false with value set to null.
        if (handle.pWICMetadataReader->GetValue(
            &schemaNative.value,
            &idNative.value,
            &valueNative.value).SUCCEEDED)
        {
            value = VariantConverter.FromNative(&valueNative.value);
            WIC.TryUpcastValueRefInPlace<IMetadataWriter>(ref value);
            WIC.TryUpcastValueRefInPlace<IMetadataReader>(ref value);
            return true;
        }
        else
        {
            value = null;
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe WICMetadataReader Create(IWICMetadataReader* pObject)
    {
        return new WICMetadataReader(pObject);
    }

    internal static unsafe WICMetadataReader? TryCreate(IUnknown* pUnknown)
    {
        using var spObject = default(ComPtr<IWICMetadataReader>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataReader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject)
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICMetadataReader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new WICMetadataReaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var spObject = default(ComPtr<IWICMetadataReader>);
        return pUnknown->QueryInterface(__uuidof<IWICMetadataReader>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject, proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICMetadataReader self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICMetadataReader self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IWICMetadataReader* pWICMetadataReader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICMetadataReader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
