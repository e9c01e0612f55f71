/*
 * Exposes a managed IMetadataReader to native Windows Imaging Component callers as an
 * IWICMetadataReader. Native calls enter through UnmanagedCallersOnly thunks in the vtable,
 * forward to instance methods, and then to static generic Impl methods. The Impl methods fetch the
 * managed reader from a GC handle, convert between PROPVARIANT and managed values, and turn
 * exceptions into HRESULTs through ExceptionTunnel. Lifetime runs through an internal IUnknown
 * with its own reference count, or through an outer IUnknown when aggregated. The last
 * InternalRelease calls FinalRelease, which may dispose the reader, returns the handle and frees
 * the wrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using TerraFX.Interop;

namespace PaintDotNet.Imaging;

[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<global::TerraFX.Interop.Windows.IWICMetadataReader, global::PaintDotNet.Imaging.IMetadataReader>]
internal unsafe partial struct CWICMetadataReaderCcw : global::TerraFX.Interop.Windows.IWICMetadataReader.Interface, global::TerraFX.Interop.INativeGuid, global::PaintDotNet.Interop.IComCallableWrapper<IMetadataReader>, global::PaintDotNet.Interop.IComGetObject<IMetadataReader>
{
    /// <summary>Structure containing fields that must be managed for the COM wrapper but are not exposed via the COM interface itself.</summary>
    private GeneratedFields generatedFields;

    /// <summary>
    /// Each public interface method passes ref this to a static generic Impl constrained on
    /// IComGetObject, so the same body can serve any unmanaged type that can produce the managed
    /// reader.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataFormat(global::System.Guid* pguidMetadataFormat)
    {
        return GetMetadataFormatImpl<CWICMetadataReaderCcw>(ref this, pguidMetadataFormat);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataHandlerInfo(global::TerraFX.Interop.Windows.IWICMetadataHandlerInfo** ppIHandler)
    {
        return GetMetadataHandlerInfoImpl<CWICMetadataReaderCcw>(ref this, ppIHandler);
    }
    /// <summary>
    /// Native handler-info objects are not created here: the managed HandlerInfo object is passed
    /// to ComObject.GetIUnknown, and its HRESULT is returned unchanged.
    /// </summary>
    internal static HRESULT GetMetadataHandlerInfoImpl<TSelf>(ref TSelf self, global::TerraFX.Interop.Windows.IWICMetadataHandlerInfo** ppIHandler)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IMetadataReader>
    {
        // A null out-pointer is rejected before anything is written, and the output is set to null
        // before the try block so a failure leaves no stale pointer behind.
        if (ppIHandler is null)
        {
            return E.E_POINTER;
        }
        *ppIHandler = null;
        try
        {
            {
                object handlerInfo = self.GetObject().HandlerInfo;
                HRESULT hr = global::PaintDotNet.Interop.ComObject.GetIUnknown<IWICMetadataHandlerInfo>(handlerInfo, ppIHandler);
                return hr;
            }
        }
        catch (Exception ex)
        {
            // The exception is recorded through ExceptionTunnel and its HResult is returned,
            // because managed exceptions must not cross the native call boundary.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCount(uint* pcCount)
    {
        return GetCountImpl<CWICMetadataReaderCcw>(ref this, pcCount);
    }
    /// <summary>
    /// Writes 0 first so the caller sees a defined count if the reader throws.
    /// </summary>
    internal static HRESULT GetCountImpl<TSelf>(ref TSelf self, uint* pcCount)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IMetadataReader>
    {
        if (pcCount is null)
        {
            return E.E_POINTER;
        }
        *pcCount = 0;
        // The checked cast turns a negative Count into an OverflowException, which is then
        // returned as that exception's HResult while *pcCount stays 0.
        try
        {
            *pcCount = checked((uint)(self.GetObject().Count));
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetValueByIndex(uint nIndex, global::TerraFX.Interop.Windows.PROPVARIANT* pvarSchema, global::TerraFX.Interop.Windows.PROPVARIANT* pvarId, global::TerraFX.Interop.Windows.PROPVARIANT* pvarValue)
    {
        return GetValueByIndexImpl<CWICMetadataReaderCcw>(ref this, nIndex, pvarSchema, pvarId, pvarValue);
    }
    /// <summary>
    /// Fills only the PROPVARIANTs whose pointers are non-null, since ItemToNative skips null
    /// pointers, so a caller can ask for just the ID or just the value.
    /// </summary>
    internal static HRESULT GetValueByIndexImpl<TSelf>(ref TSelf self, uint nIndex, global::TerraFX.Interop.Windows.PROPVARIANT* pvarSchema, global::TerraFX.Interop.Windows.PROPVARIANT* pvarId, global::TerraFX.Interop.Windows.PROPVARIANT* pvarValue)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IMetadataReader>
    {
        InitOut(pvarSchema);
        InitOut(pvarId);
        InitOut(pvarValue);
        try
        {
            // The managed reader takes an int index. A value such as 0x80000000 would turn
            // negative in the unchecked cast, so it is rejected as an ArgumentException first.
            if (nIndex > int.MaxValue)
            {
                throw new ArgumentException("nIndex is out of range");
            }
            int index = unchecked((int)(nIndex));
            // The item is disposed once its three parts have been converted to PROPVARIANTs.
            using (IMetadataItem item = self.GetObject().GetItemByIndex(index))
            {
                ItemToNative(item, pvarSchema, pvarId, pvarValue);
                return S.S_OK;
            }
        }
        catch (Exception ex)
        {
            // A failure can come after one or two outputs were already filled, so all three are
            // cleared to release whatever they hold.
            ClearOut(pvarSchema);
            ClearOut(pvarId);
            ClearOut(pvarValue);
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetValue(global::TerraFX.Interop.Windows.PROPVARIANT* pvarSchema, global::TerraFX.Interop.Windows.PROPVARIANT* pvarId, global::TerraFX.Interop.Windows.PROPVARIANT* pvarValue)
    {
        return GetValueImpl<CWICMetadataReaderCcw>(ref this, pvarSchema, pvarId, pvarValue);
    }
    /// <summary>
    /// Looks up a value by schema and ID. A null schema pointer becomes VariantEmpty.Instance,
    /// while a null ID pointer is rejected with E_INVALIDARG before pvarValue is touched.
    /// </summary>
    internal static HRESULT GetValueImpl<TSelf>(ref TSelf self, global::TerraFX.Interop.Windows.PROPVARIANT* pvarSchema, global::TerraFX.Interop.Windows.PROPVARIANT* pvarId, global::TerraFX.Interop.Windows.PROPVARIANT* pvarValue)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IMetadataReader>
    {
        if (pvarId is null)
        {
            return E.E_INVALIDARG;
        }
        InitOut(pvarValue);
        try
        {
            // Both keys are converted before the lookup. A key that converts to null is treated as
            // not found without asking the reader.
            object? schema = ValueFromNative(pvarSchema);
            object? id = ValueFromNative(pvarId);
            object? value = null;
            bool found;
            if ((id is not null) && self.GetObject().TryGetValue(schema, id, out value))
            {
                found = true;
            }
            else
            {
                found = false;
            }
            // The converted keys may hold IObjectRef references, so they are disposed before
            // either exit path, found or not.
            DisposeValue(schema);
            DisposeValue(id);
            if (!found)
            {
                // On a miss pvarValue stays in the state InitOut left it in, and the WIC
                // property-not-found code is returned instead of throwing.
                return WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND;
            }
            ValueToNative(value, pvarValue);
            DisposeValue(value);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ClearOut(pvarValue);
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(global::TerraFX.Interop.Windows.IWICEnumMetadataItem** ppIEnumMetadata)
    {
        return GetEnumeratorImpl<CWICMetadataReaderCcw>(ref this, ppIEnumMetadata);
    }
    /// <summary>
    /// Wraps the reader in a new MetadataItemEnumerator and hands the native side an
    /// IWICEnumMetadataItem pointer obtained from ComObject.GetIUnknown.
    /// </summary>
    internal static HRESULT GetEnumeratorImpl<TSelf>(ref TSelf self, global::TerraFX.Interop.Windows.IWICEnumMetadataItem** ppIEnumMetadata)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Imaging.IMetadataReader>
    {
        if (ppIEnumMetadata is null)
        {
            return E.E_POINTER;
        }
        *ppIEnumMetadata = null;
        try
        {
            // The using block disposes the local enumerator reference after the native pointer has
            // been produced.
            using (MetadataItemEnumerator enumerator = new MetadataItemEnumerator(self.GetObject()))
            {
                HRESULT hr = global::PaintDotNet.Interop.ComObject.GetIUnknown<IWICEnumMetadataItem>(enumerator, ppIEnumMetadata);
                return hr;
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
    internal static void ItemToNative(IMetadataItem item, PROPVARIANT* pvarSchema, PROPVARIANT* pvarId, PROPVARIANT* pvarValue)
    {
        if (pvarSchema != null)
        {
            ValueToNative(item.Schema, pvarSchema);
        }
        if (pvarId != null)
        {
            ValueToNative(item.ID, pvarId);
        }
        if (pvarValue != null)
        {
            ValueToNative(item.Value, pvarValue);
        }
    }
    /// <summary>
    /// A null destination is ignored. Conversion failures from VariantConverter are thrown, so the
    /// Impl method's catch block can clear outputs and map the error.
    /// </summary>
    internal static void ValueToNative(object? value, PROPVARIANT* pPropVariant)
    {
        if (pPropVariant == null)
        {
            return;
        }
        VariantConverter.ToNative(value, pPropVariant).ThrowOnError();
    }
    /// <summary>
    /// A null source pointer means an absent value and maps to VariantEmpty.Instance, not to null.
    /// This keeps an omitted schema distinct from a schema that converts to null.
    /// </summary>
    internal static object? ValueFromNative(PROPVARIANT* pPropVariant)
    {
        if (pPropVariant == null)
        {
            return VariantEmpty.Instance;
        }
        else
        {
            object? value = VariantConverter.FromNative(pPropVariant);
            // The converted value is offered to WIC upcasts for IMetadataWriter and then
            // IMetadataReader, so the reader's TryGetValue receives the upcast type where one
            // applies.
            WIC.TryUpcastValueRefInPlace<IMetadataWriter>(ref value);
            WIC.TryUpcastValueRefInPlace<IMetadataReader>(ref value);
            return value;
        }
    }
    /// <summary>
    /// Only IObjectRef values own something to release, and other values are left alone.
    /// </summary>
    internal static void DisposeValue(object? value)
    {
        if (value is IObjectRef objectRef)
        {
            objectRef.Dispose();
        }
    }
    /// <summary>
    /// The HRESULT from PropVariantClear is discarded because this runs only on error paths that
    /// already have a result to return.
    /// </summary>
    internal static void ClearOut(PROPVARIANT* pPropVariant)
    {
        if (pPropVariant != null)
        {
            _ = PropVariantClear(pPropVariant);
        }
    }
    /// <summary>
    /// Runs when the module loads and registers a factory under the IWICMetadataReader IID, so the
    /// interop layer can build this wrapper for an IMetadataReader.
    /// </summary>
    [ModuleInitializer]
    internal static unsafe void Register()
    {
        ComObject.RegisterCcwFactory<CWICMetadataReaderCcw, IMetadataReader>(__uuidof<IWICMetadataReader>(), default);
    }
    /// <summary>
    /// Supplies the native IID pointer for this wrapper type through NativeGuidHelper.
    /// </summary>
    static unsafe Guid* INativeGuid.NativeGuid
    {
        get { return NativeGuidHelper.GetIIDPointer<CWICMetadataReaderCcw>(); }
    }
    /// <summary>
    /// Measures the byte offset of the internal IUnknown vtable field from the start of the struct.
    /// With 8-byte pointers and vtbl first, the result is 8.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown() { CWICMetadataReaderCcw self; Unsafe.SkipInit(out self); return ((nint)(&(self.generatedFields.vtblInternalIUnknown)) - (nint)(&self)); }
    /// <summary>
    /// Internal IUnknown calls receive a pointer to the vtblInternalIUnknown field, not to the
    /// struct. Subtracting the stored offset recovers the struct, so 0x1008 becomes 0x1000 when the
    /// offset is 8.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataReaderCcw* GetThisFromInternalIUnknownThis(CWICMetadataReaderCcw* pInternalIUnknownThis) { return (CWICMetadataReaderCcw*)(((nint)pInternalIUnknownThis) - (nint)offsetof_vtblInternalIUnknown); }

    /// <summary>
    /// Sets both vtables and the outer pointer before renting the handle. When there is no outer
    /// object, pUnkOuter points at this wrapper's own internal IUnknown, so the public IUnknown
    /// methods reach the internal reference count.
    /// </summary>
    public unsafe HRESULT Initialize(global::TerraFX.Interop.Windows.IUnknown* pUnkOuter, global::PaintDotNet.Imaging.IMetadataReader @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at 0, and only InternalAddRef raises it. FinalRelease runs when
        // InternalRelease brings it back to 0.
        generatedFields.refCount = 0;

        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter is null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal GC handle keeps the managed reader alive for as long as native code holds
            // the wrapper, because nothing else is needed to root it.
            generatedFields.objectHandle = Runtime.GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex_Initialize)
        {
            ExceptionTunnel.SetException(ex_Initialize);
            return (HRESULT)ex_Initialize.HResult;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Runs exactly once, from the InternalRelease that reaches zero. Any throw turns into a
    /// FailFastException, because Release returns a count and has no way to report an error.
    /// </summary>
    private unsafe void FinalRelease()
    {
        try
        {
        }
        catch (Exception e)
        {
            throw new FailFastException(e);
        }

        // Disposal happens before the handle is returned, because GetObject reads the reader
        // through that handle.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((global::System.IDisposable?)GetObject())?.Dispose();
            }
            catch (Exception disposeException)
            {
                throw new FailFastException(disposeException);
            }
        }

        Runtime.GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);

        generatedFields.pUnkOuter = null;

        // FreeComObject releases this struct's memory, so it must be the last step, and no field
        // may be touched after it.
        global::PaintDotNet.Interop.ComObject.FreeComObject<CWICMetadataReaderCcw>(ref this);
    }

    /// <summary>
    /// Takes the address of this directly. This only holds because the wrapper sits at a fixed
    /// address that FreeComObject later frees.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICMetadataReaderCcw* GetThis()
    {
        return (CWICMetadataReaderCcw*)Unsafe.AsPointer(ref Unsafe.AsRef(in this));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataReader GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// These public IUnknown methods go to pUnkOuter. When aggregated, identity and lifetime belong
    /// to the outer object. Otherwise they reach the internal IUnknown that Initialize installed.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
    {
        return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef()
    {
        return generatedFields.pUnkOuter->AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release()
    {
        return generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// Vtable entry points called by native code. The incoming pointer is the struct address,
    /// because vtbl is its first field. HRESULTs are passed back as int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int QueryInterface(CWICMetadataReaderCcw* pThis, global::System.Guid* arg1, void** arg2)
    {
        return (int)(pThis->QueryInterface(arg1, arg2));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint AddRef(CWICMetadataReaderCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint Release(CWICMetadataReaderCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetMetadataFormat(CWICMetadataReaderCcw* pThis, global::System.Guid* arg1)
    {
        return (int)(pThis->GetMetadataFormat(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetMetadataHandlerInfo(CWICMetadataReaderCcw* pThis, global::TerraFX.Interop.Windows.IWICMetadataHandlerInfo** arg1)
    {
        return (int)(pThis->GetMetadataHandlerInfo(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetCount(CWICMetadataReaderCcw* pThis, uint* arg1)
    {
        return (int)(pThis->GetCount(arg1));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetValueByIndex(CWICMetadataReaderCcw* pThis, uint arg1, global::TerraFX.Interop.Windows.PROPVARIANT* arg2, global::TerraFX.Interop.Windows.PROPVARIANT* arg3, global::TerraFX.Interop.Windows.PROPVARIANT* arg4)
    {
        return (int)(pThis->GetValueByIndex(arg1, arg2, arg3, arg4));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetValue(CWICMetadataReaderCcw* pThis, global::TerraFX.Interop.Windows.PROPVARIANT* arg1, global::TerraFX.Interop.Windows.PROPVARIANT* arg2, global::TerraFX.Interop.Windows.PROPVARIANT* arg3)
    {
        return (int)(pThis->GetValue(arg1, arg2, arg3));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int GetEnumerator(CWICMetadataReaderCcw* pThis, global::TerraFX.Interop.Windows.IWICEnumMetadataItem** arg1)
    {
        return (int)(pThis->GetEnumerator(arg1));
    }

    /// <summary>
    /// Built once and shared by every instance. Initialize copies these pointers into each wrapper.
    /// </summary>
    private static readonly unsafe IWICMetadataReader.Vtbl<CWICMetadataReaderCcw>* vtblStatic = CreateVtbl();
    private static readonly unsafe IUnknown.Vtbl<CWICMetadataReaderCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Interlocked keeps concurrent releases consistent, and only the caller that sees zero
        // runs FinalRelease.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        // The local copy is returned because the struct may already have been freed by
        // FinalRelease.
        return (uint)refCount;
    }

    /// <summary>
    /// Internal IUnknown thunks receive the address of vtblInternalIUnknown, so they convert it
    /// back to the struct before forwarding.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int InternalQueryInterface(CWICMetadataReaderCcw* pInternalIUnknownThis, global::System.Guid* riid, void** ppvObject)
    {
        return (int)(GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject));
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalAddRef(CWICMetadataReaderCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalRelease(CWICMetadataReaderCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    /// <summary>
    /// Computed once at type initialization and used by GetThisFromInternalIUnknownThis for every
    /// internal IUnknown call.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    private struct GeneratedFields
    {
        /// <summary>
        /// Must stay first: the struct's own address serves as the IWICMetadataReader pointer, and
        /// native callers read the vtable from offset 0.
        /// </summary>
        public IWICMetadataReader.Vtbl<CWICMetadataReaderCcw>* vtbl;
        /// <summary>
        /// The address of this field is the pointer handed out as the internal IUnknown.
        /// </summary>
        public IUnknown.Vtbl<CWICMetadataReaderCcw>* vtblInternalIUnknown;
        /// <summary>
        /// Either the aggregating object's IUnknown or this wrapper's internal IUnknown.
        /// FinalRelease sets it to null.
        /// </summary>
        public IUnknown* pUnkOuter;
        public GCHandleT<IMetadataReader> objectHandle;
        /// <summary>
        /// When true, FinalRelease disposes the managed reader along with the wrapper.
        /// </summary>
        public bool disposeObject;
        public int refCount;
    }
}
