/*
 * Exposes a managed IMetadataQueryReader to native WIC callers as an IWICMetadataQueryReader COM
 * object laid out in unmanaged memory. Native calls enter through the static UnmanagedCallersOnly
 * entry points named in the vtables. Those forward to instance methods, which call the wrapped
 * object held by a pooled GC handle and turn any exception into an HRESULT. The public
 * QueryInterface, AddRef and Release forward to pUnkOuter, while refCount changes only through the
 * internal IUnknown path. Initialize runs first, and FinalRelease runs when refCount drops to
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.Imaging.CWICCcwHelpers;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICMetadataQueryReader, IMetadataQueryReader>]
internal unsafe partial struct CWICMetadataQueryReaderCcw
    : IWICMetadataQueryReader.Interface,
      INativeGuid,
      IComCallableWrapper<IMetadataQueryReader>
{
    /// <summary>
    /// Field order is part of the binary contract. vtbl must come first, because a COM interface
    /// pointer to this struct is read as a pointer to its vtable. The internal IUnknown entry
    /// points receive the address of vtblInternalIUnknown, so its offset must stay stable.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 0)]
    private struct GeneratedFields
    {
        public IWICMetadataQueryReader.Vtbl<CWICMetadataQueryReaderCcw>* vtbl;
        public IUnknown.Vtbl<CWICMetadataQueryReaderCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        /// <summary>
        /// Rented in Initialize and returned in FinalRelease; GetObject reads its Target on every
        /// call.
        /// </summary>
        public GCHandleT<IMetadataQueryReader> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Starts at 0 and changes only through InternalAddRef and InternalRelease; reaching 0
        /// again triggers FinalRelease.
        /// </summary>
        public int refCount;
    }

    private static readonly IWICMetadataQueryReader.Vtbl<CWICMetadataQueryReaderCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICMetadataQueryReaderCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once per type, because every pointer conversion from the internal IUnknown needs
    /// it.
    /// </summary>
    private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    
    private GeneratedFields generatedFields;

    /// <summary>
    /// Forwards to the generic implementation that the writer wrapper also calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormat(Guid* pguidContainerFormat)
        => GetContainerFormatImpl(ref this, pguidContainerFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetLocation(uint cchMaxLength, char* wzNamespace, uint* pcchActualLength)
        => GetLocationImpl(ref this, cchMaxLength, wzNamespace, pcchActualLength);

    /// <summary>
    /// Generic over TSelf so both wrappers can share it. It reads the wrapped object's Location and
    /// lets CopyString fill the caller's buffer of cchMaxLength chars and report the length through
    /// pcchActualLength.
    /// </summary>
    internal static HRESULT GetLocationImpl<TSelf>(
        ref TSelf self,
        uint cchMaxLength,
        char* wzNamespace,
        uint* pcchActualLength)
        where TSelf : unmanaged, IComGetObject<IMetadataQueryReader>
    {
        try
        {
            var wrappedObj = self.GetObject();
            var location = wrappedObj.Location;

            return CopyString(location, cchMaxLength, wzNamespace, pcchActualLength);
        }
        catch (Exception ex)
        {
            // Exceptions must not escape into native code, so the exception is stored in
            // ExceptionTunnel and its HResult is returned instead.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataByName(char* wzName, PROPVARIANT* pvarValue)
        => GetMetadataByNameImpl(ref this, wzName, pvarValue);

    /// <summary>
    /// A null name returns E_INVALIDARG before pvarValue is touched. Otherwise pvarValue is
    /// initialized before the try. A missing property then returns WINCODEC_ERR_PROPERTYNOTFOUND.
    /// On success the managed value is converted into the PROPVARIANT and then disposed. An
    /// exception clears the output first.
    /// </summary>
    internal static HRESULT GetMetadataByNameImpl<TSelf>(ref TSelf self, char* wzName, PROPVARIANT* pvarValue)
        where TSelf : unmanaged, IComGetObject<IMetadataQueryReader>
    {
        if (wzName == null)
        {
            return E.E_INVALIDARG;
        }

        CWICMetadataReaderCcw.InitOut(pvarValue);

        try
        {
            var name = new string(wzName);
            var wrappedObj = self.GetObject();

            if (!wrappedObj.TryGetMetadataByName(name, out var outValue))
            {
                return WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND;
            }

            CWICMetadataReaderCcw.ValueToNative(outValue, pvarValue);
            CWICMetadataReaderCcw.DisposeValue(outValue);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            CWICMetadataReaderCcw.ClearOut(pvarValue);
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(IEnumString** ppIEnumString)
        => GetEnumeratorImpl(ref this, ppIEnumString);

    /// <summary>
    /// The out pointer is nulled before any work, so a failure leaves the caller with no interface.
    /// All names are copied into a pooled list and wrapped in a StringListEnumerator, which
    /// ComObject.GetIUnknown exposes as an IEnumString. The three managed objects are disposed when
    /// the try block ends.
    /// </summary>
    internal static HRESULT GetEnumeratorImpl<TSelf>(ref TSelf self, IEnumString** ppIEnumString)
        where TSelf : unmanaged, IComGetObject<IMetadataQueryReader>
    {
        if (ppIEnumString == null)
        {
            return E.E_POINTER;
        }

        *ppIEnumString = null;

        try
        {
            using var keysList = PooledArrayList<string>.Get();
            using var names = self.GetObject().GetNamesEnumerator();
            keysList.AddRange(names);

            using var enumerator = new StringListEnumerator(keysList);
            return ComObject.GetIUnknown(enumerator, ppIEnumString);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// As a module initializer, it registers the factory for this IID before other code in the
    /// module runs.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CWICMetadataQueryReaderCcw, IMetadataQueryReader>(__uuidof<IWICMetadataQueryReader>());
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICMetadataQueryReaderCcw>();

    /// <summary>
    /// Subtracts the address of a default local instance from the address of its
    /// vtblInternalIUnknown field. With Pack = 0 in a 64-bit process, vtbl fills bytes 0 to 7, so
    /// the result is 8.
    /// </summary>
    [SkipLocalsInit]
    private static nint GetOffsetOfVtblInternalIUnknown()
    {
        var cwicMetadataQueryReaderCcw = default(CWICMetadataQueryReaderCcw);

        var p1 = (nint)(&cwicMetadataQueryReaderCcw);
        var p2 = (nint)(&cwicMetadataQueryReaderCcw.generatedFields.vtblInternalIUnknown);

        var bytesOffset = p2 - p1;
        return bytesOffset;
    }

    /// <summary>
    /// Example: a field address of 1008 with an offset of 8 gives a struct address of 1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataQueryReaderCcw* GetThisFromInternalIUnknownThis(CWICMetadataQueryReaderCcw* pInternalIUnknownThis)
        => (CWICMetadataQueryReaderCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);

    /// <summary>
    /// Without an outer object, pUnkOuter is set to GetInternalIUnknown(), so the public IUnknown
    /// methods always have a target. If renting the handle throws, the exception's HResult is
    /// returned and objectHandle stays unset.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IMetadataQueryReader @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }

        return HRESULT.S_OK;
    }
    
    /// <summary>
    /// Disposes the wrapped object only when disposeObject was set, and fails fast if that throws.
    /// The handle is returned to the pool before ComObject.FreeComObject, which is the last step.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            // An unhandled exception may corrupt the program state, so we need
            // to terminate the process immediately.
            
            throw new FailFastException(ex);
        }

        if (generatedFields.disposeObject)
        {
            try
            {
                GetObject()?.Dispose();
            }
            catch (Exception ex)
            {
                // An unhandled exception may corrupt the program state, so we need
                // to terminate the process immediately.
                
                throw new FailFastException(ex);
            }
        }

        GCHandlePool.Shared.Return(ref generatedFields.objectHandle);

        generatedFields.pUnkOuter = null;
        
        ComObject.FreeComObject(ref this);
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICMetadataQueryReaderCcw* GetThis()
        => (CWICMetadataQueryReaderCcw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataQueryReader GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// Under aggregation, the outer object decides identity and lifetime.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    /// <summary>
    /// pThis equals the struct address, because vtbl is the first field; HRESULTs cross the
    /// boundary as int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CWICMetadataQueryReaderCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CWICMetadataQueryReaderCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CWICMetadataQueryReaderCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetContainerFormat(CWICMetadataQueryReaderCcw* pThis, Guid* arg1) => (int)pThis->GetContainerFormat(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetLocation(CWICMetadataQueryReaderCcw* pThis, uint arg1, char* arg2, uint* arg3) => (int)pThis->GetLocation(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetMetadataByName(CWICMetadataQueryReaderCcw* pThis, char* arg1, PROPVARIANT* arg2) => (int)pThis->GetMetadataByName(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetEnumerator(CWICMetadataQueryReaderCcw* pThis, IEnumString** arg1) => (int)pThis->GetEnumerator(arg1);

    /// <summary>
    /// Interlocked keeps the count correct when native code adds and releases references from
    /// several threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Returns the Decrement result rather than rereading the field, because FinalRelease may
        // already have freed the struct.
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);

        if (newRefCount == 0)
        {
            FinalRelease();
        }

        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CWICMetadataQueryReaderCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return (int)pThis->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CWICMetadataQueryReaderCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CWICMetadataQueryReaderCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }
}
