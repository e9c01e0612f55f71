/*
 * Wraps a native WIC component factory so managed code can create metadata readers and writers,
 * query readers and writers over block readers and writers, and encoder property bags. The class
 * keeps its own counted IWICComponentFactory pointer next to the IWICImagingFactory2 pointer given
 * to its base, and Dispose releases its own pointer before the base's. Each public method first
 * acquires a SelfHandle, then turns managed arguments into native pointers, calls the factory,
 * throws on a failing HRESULT, and wraps the result with ComObjectRef.CreateRef. Native pointers
 * taken from arguments are released in finally blocks on every path.
 */
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.ComObject;
using static PaintDotNet.Interop.HRESULTExtensions;
using static TerraFX.Interop.Windows.Windows;
using IPropertyBag2 = TerraFX.Interop.Windows.IPropertyBag2;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl(typeof(IWICComponentFactory), GenerateNativeObjectProperty = false)]
internal unsafe partial class WICComponentFactory
    : WICImagingFactory2
{
    private IWICComponentFactory* pWICComponentFactory;

    /// <summary>
    /// Gets the IWICImagingFactory2 view of the same native object for the base class, then chains
    /// to the private constructor, which takes its own reference on pObject; the caller keeps its
    /// own reference.
    /// </summary>
    public WICComponentFactory(IWICComponentFactory* pObject)
        : this(GetInterfacePointer<IWICImagingFactory2>(pObject), pObject)
    {
    }

    private WICComponentFactory(IWICImagingFactory2* pBaseObject, IWICComponentFactory* pObject)
       : base(pBaseObject)
    {
        // Releases the reference obtained through GetInterfacePointer only after the base
        // constructor has received that pointer, so this constructor adds no lasting count to that
        // interface.
        _ = pBaseObject->Release();

        // AddRef before storing gives the field its own reference, independent of the caller's,
        // which Dispose later releases.
        _ = pObject->AddRef();
        this.pWICComponentFactory = pObject;
        // Keeps this object reachable until the pointer has been stored, so it cannot be finalized
        // while construction is still running.
        GC.KeepAlive(this);
    }

    protected override void Dispose(bool disposing)
    {
        _ = SafeRelease(ref pWICComponentFactory);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Reads the properties once into a rented array and allocates a COM-memory UTF-16 copy of each
    /// name. It builds one PROPBAG2 per name, asks the factory for a bag with that layout, then
    /// sets each value by name. For example, two pairs give two names, a PROPBAG2 array of length
    /// 2, a native count of 2, and two Set calls.
    /// </summary>
    public ComponentModel.IPropertyBag2 CreateEncoderPropertyBag(IEnumerable<KeyValuePair<string, object?>> properties)
    {
        using SelfHandle self = AcquireSelfHandle();
        using RentedArray<KeyValuePair<string, object?>> rentedPropertyArray = properties.ToRentedArray();
        using RentedArray<nint> pNamesToFree = new(rentedPropertyArray.Length);

        try
        {
            for (int i = 0; i < rentedPropertyArray.Length; ++i)
            {
                // pNamesToFree also serves as the list that the finally block frees, so each
                // allocation is recorded as soon as it is made.
                pNamesToFree[i] = Marshal.StringToCoTaskMemUni(rentedPropertyArray[i].Key);
            }

            using var rentedNativeArray = new RentedArray<PROPBAG2>(rentedPropertyArray.Length);

            // Only pstrName is filled in; the other PROPBAG2 fields are set to zero.
            for (int i = 0; i < rentedPropertyArray.Length; ++i)
            {
                rentedNativeArray[i] = new PROPBAG2 { pstrName = (char*)pNamesToFree[i] };
            }

            using ComPtr<IPropertyBag2> spPropertyBag = default;

            HRESULT hr;

            fixed (PROPBAG2* pNativeArray = &rentedNativeArray.GetPinnableReference())
            {
                hr = self.pWICComponentFactory->CreateEncoderPropertyBag(pNativeArray, (uint)rentedPropertyArray.Length, spPropertyBag.GetAddressOf());
            }

            // A failing HRESULT throws here, before any value is set, and the finally block still
            // frees every name.
            hr.ThrowOnError();

            var propertyBag = ComObjectRef.CreateRef<ComponentModel.IPropertyBag2>(spPropertyBag).NotNull();

            // Values are set in the original order, so a duplicate key is set twice and ends with
            // its later value.
            foreach (KeyValuePair<string, object?> pair in rentedPropertyArray)
            {
                propertyBag.Set(pair.Key, pair.Value);
            }

            return propertyBag;
        }
        finally
        {
            // Runs on success and on every failure path, including a throw partway through the
            // name loop; entries that are zero are skipped.
            foreach (nint p in pNamesToFree)
            {
                if (p != 0)
                {
                    Marshal.FreeCoTaskMem(p);
                }
            }
        }
    }

    /// <summary>
    /// Converts the stream to a native IStream and asks the factory for a reader of the given
    /// metadata format. A null vendor becomes a null GUID pointer, because the null reference from
    /// DangerousGetValueOrNullReference pins as a null address. Format and vendor are reinterpreted
    /// as Guid pointers, which requires them to share Guid's layout.
    /// </summary>
    public IMetadataReader CreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IStream> spStream = default;
        try
        {
            GetIUnknown(stream, &spStream).ThrowOnError();

            using ComPtr<IWICMetadataReader> spReader = default;
            fixed (MetadataFormat* pMetadataFormat = &metadataFormat)
            fixed (VendorID* pVendor = &Unsafe.AsRef(in vendor).DangerousGetValueOrNullReference())
            {
                self.pWICComponentFactory->CreateMetadataReader(
                    (Guid*)pMetadataFormat,
                    (Guid*)pVendor,
                    (uint)options,
                    spStream,
                    spReader.GetAddressOf())
                .ThrowOnError();
            }

            // spReader's using scope releases this method's local reference after the wrapper has
            // been created from it.
            return ComObjectRef.CreateRef<IMetadataReader>(spReader).NotNull();
        }
        finally
        {
            spStream.Dispose();
        }
    }

    /// <summary>
    /// Same flow as CreateMetadataReader, except that the factory is given the stream's container
    /// format instead of a metadata format.
    /// </summary>
    public IMetadataReader CreateMetadataReaderFromContainer(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IStream> spStream = default;
        try
        {
            GetIUnknown(stream, &spStream).ThrowOnError();

            using ComPtr<IWICMetadataReader> spReader = default;

            fixed (ContainerFormat* pContainerFormat = &containerFormat)
            fixed (VendorID* pVendor = &Unsafe.AsRef(in vendor).DangerousGetValueOrNullReference())
            {
                self.pWICComponentFactory->CreateMetadataReaderFromContainer(
                    (Guid*)pContainerFormat,
                    (Guid*)pVendor,
                    (uint)options,
                    spStream,
                    spReader.GetAddressOf())
                .ThrowOnError();
            }

            return ComObjectRef.CreateRef<IMetadataReader>(spReader).NotNull();
        }
        finally
        {
            spStream.Dispose();
        }
    }

    /// <summary>
    /// No stream is involved here: only the format, the optional vendor (null becomes a null GUID
    /// pointer) and the option bits reach the factory.
    /// </summary>
    public IMetadataWriter CreateMetadataWriter(
        in MetadataFormat metadataFormat,
        in VendorID? vendor = null,
        MetadataCreationOptions options = MetadataCreationOptions.Default)
    {
        using SelfHandle self = AcquireSelfHandle();

        using ComPtr<IWICMetadataWriter> spWriter = default;

        fixed (MetadataFormat* pMetadataFormat = &metadataFormat)
        fixed (VendorID* pVendor = &Unsafe.AsRef(in vendor).DangerousGetValueOrNullReference())
        {
            self.pWICComponentFactory->CreateMetadataWriter(
                (Guid*)pMetadataFormat,
                (Guid*)pVendor,
                (uint)options,
                spWriter.GetAddressOf())
            .ThrowOnError();
        }

        return ComObjectRef.CreateRef<IMetadataWriter>(spWriter).NotNull();
    }

    /// <summary>
    /// Gets the native reader behind the managed one through GetIUnknown and asks the factory for a
    /// writer from it; the native reader is released in finally on every path.
    /// </summary>
    public IMetadataWriter CreateMetadataWriterFromReader(
       IMetadataReader reader,
       in VendorID? vendor = null)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICMetadataReader> spReader = default;
        try
        {
            GetIUnknown(reader, &spReader).ThrowOnError();

            using ComPtr<IWICMetadataWriter> spWriter = default;

            fixed (VendorID* pVendor = &Unsafe.AsRef(in vendor).DangerousGetValueOrNullReference())
            {
                using ExceptionTunnel exceptionTunnel = new();
                // The tunnel is created before the native call and checks its HRESULT, instead of
                // the direct ThrowOnError used by the stream-based methods.
                HRESULT hr = self.pWICComponentFactory->CreateMetadataWriterFromReader(spReader, (Guid*)pVendor, spWriter.GetAddressOf());
                exceptionTunnel.ThrowOnError(hr);
            }

            return ComObjectRef.CreateRef<IMetadataWriter>(spWriter).NotNull();
        }
        finally
        {
            spReader.Dispose();
        }
    }

    /// <summary>
    /// The inner braces scope the first hr so that the factory result needs a separate local;
    /// otherwise this works like CreateMetadataWriterFromReader.
    /// </summary>
    public IMetadataQueryReader CreateQueryReaderFromBlockReader(IMetadataBlockReader blockReader)
    {
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IWICMetadataBlockReader> spBlockReader = default;
        try
        {
            {
                HRESULT hr = GetIUnknown(blockReader, &spBlockReader);
                hr.ThrowOnError();
            }

            using ComPtr<IWICMetadataQueryReader> spQueryReader = default;

            using ExceptionTunnel exceptionTunnel = new();
            HRESULT hr2 = self.pWICComponentFactory->CreateQueryReaderFromBlockReader(spBlockReader, spQueryReader.GetAddressOf());
            exceptionTunnel.ThrowOnError(hr2);

            return ComObjectRef.CreateRef<IMetadataQueryReader>(spQueryReader).NotNull();
        }
        finally
        {
            spBlockReader.Dispose();
        }
    }

    /// <summary>
    /// Mirrors CreateQueryReaderFromBlockReader for block writers, releasing the native block
    /// writer in finally.
    /// </summary>
    public IMetadataQueryWriter CreateQueryWriterFromBlockWriter(IMetadataBlockWriter blockWriter)
    {
        using SelfHandle self = AcquireSelfHandle();
        ComPtr<IWICMetadataBlockWriter> spBlockWriter = default;
        try
        {
            {
                HRESULT hr = GetIUnknown(blockWriter, &spBlockWriter);
                hr.ThrowOnError();
            }

            using ComPtr<IWICMetadataQueryWriter> spQueryWriter = default;
            using ExceptionTunnel exceptionTunnel = new();
            HRESULT hr2 = self.pWICComponentFactory->CreateQueryWriterFromBlockWriter(spBlockWriter, spQueryWriter.GetAddressOf());
            exceptionTunnel.ThrowOnError(hr2);

            return ComObjectRef.CreateRef<IMetadataQueryWriter>(spQueryWriter).NotNull();
        }
        finally
        {
            spBlockWriter.Dispose();
        }
    }

    /// <summary>
    /// Guards a single call. The constructor runs VerifyNotDisposed, and Dispose calls
    /// GC.KeepAlive, so the wrapper stays reachable for the whole using scope while its raw pointer
    /// is in use. Because it is a ref struct, it cannot outlive the stack frame.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly WICComponentFactory self;

        /// <summary>
        /// Reads the field without AddRef, so the pointer is valid only while the handle is in
        /// scope.
        /// </summary>
        public IWICComponentFactory* pWICComponentFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => self.pWICComponentFactory;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICComponentFactory self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static WICComponentFactory Create(IWICComponentFactory* pObject) => new(pObject);

    /// <summary>
    /// Returns null when the object does not expose IWICComponentFactory. On success, the
    /// constructor takes its own reference and spObject's using releases the QueryInterface
    /// reference.
    /// </summary>
    internal static WICComponentFactory? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICComponentFactory> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IWICComponentFactory>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static ComponentModel.IObjectRefProxy CreateProxy(ComponentModel.IObjectRef innerRef, IWICComponentFactory* pObject, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return new WICComponentFactoryProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Uses the same QueryInterface test as TryCreate, but on success yields a proxy over innerRef;
    /// spObject's reference is released on return.
    /// </summary>
    internal static ComponentModel.IObjectRefProxy? TryCreateProxy(ComponentModel.IObjectRef innerRef, IUnknown* pUnknown, ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICComponentFactory> spObject = default;
        return pUnknown->QueryInterface(__uuidof<IWICComponentFactory>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }
}

internal unsafe partial class WICComponentFactory : IImagingComponentFactory
{
    /// <summary>
    /// These explicit IImagingComponentFactory members forward to the public methods above with
    /// their arguments unchanged.
    /// </summary>
    IMetadataReader IImagingComponentFactory.CreateMetadataReader(
        Stream stream,
        in MetadataFormat metadataFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => CreateMetadataReader(stream, in metadataFormat, in vendor, options);

    IMetadataReader IImagingComponentFactory.CreateMetadataReaderFromContainer(
        Stream stream,
        in ContainerFormat containerFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => CreateMetadataReaderFromContainer(stream, in containerFormat, in vendor, options);

    IMetadataWriter IImagingComponentFactory.CreateMetadataWriter(
        in MetadataFormat metadataFormat,
        in VendorID? vendor,
        MetadataCreationOptions options) => CreateMetadataWriter(in metadataFormat, in vendor, options);

    IMetadataWriter IImagingComponentFactory.CreateMetadataWriterFromReader(
        IMetadataReader reader,
        in VendorID? vendor) => CreateMetadataWriterFromReader(reader, in vendor);
}
