/*
 * Exposes a managed IMetadataQueryWriter to native WIC callers as an IWICMetadataQueryWriter COM
 * object, using the same layout, lifetime and aggregation scheme as the reader wrapper. The four
 * read methods reuse the reader wrapper's generic implementations. SetMetadataByName and
 * RemoveMetadataByName convert their native arguments and call the wrapped writer. Registration
 * passes both the writer and reader IIDs; in WIC the writer interface derives from the reader
 * interface, so its vtable begins with the reader's methods.
 */
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.Imaging.CWICCcwHelpers;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICMetadataQueryWriter, IMetadataQueryWriter>]
internal unsafe partial struct CWICMetadataQueryWriterCcw
    : IWICMetadataQueryWriter.Interface,
      INativeGuid,
      IComCallableWrapper<IMetadataQueryWriter>
{
    /// <summary>
    /// vtbl must stay the first field, because a native interface pointer to this struct is read as
    /// a pointer to its vtable. The internal IUnknown entry points rely on the measured offset of
    /// vtblInternalIUnknown.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 0)]
    private struct GeneratedFields
    {
        public IWICMetadataQueryWriter.Vtbl<CWICMetadataQueryWriterCcw>* vtbl;
        public IUnknown.Vtbl<CWICMetadataQueryWriterCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        /// <summary>
        /// Rented in Initialize and returned to the pool in FinalRelease.
        /// </summary>
        public GCHandleT<IMetadataQueryWriter> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Changed only through InternalAddRef and InternalRelease; reaching 0 triggers
        /// FinalRelease.
        /// </summary>
        public int refCount;
    }

    private static readonly IWICMetadataQueryWriter.Vtbl<CWICMetadataQueryWriterCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICMetadataQueryWriterCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    
    private GeneratedFields generatedFields;

    /// <summary>
    /// These four calls share the reader wrapper's code, so read behavior matches it for both
    /// wrappers.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormat(Guid* pguidContainerFormat)
        => CWICMetadataQueryReaderCcw.GetContainerFormatImpl(ref this, pguidContainerFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetLocation(uint cchMaxLength, char* wzNamespace, uint* pcchActualLength)
        => CWICMetadataQueryReaderCcw.GetLocationImpl(ref this, cchMaxLength, wzNamespace, pcchActualLength);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetMetadataByName(char* wzName, PROPVARIANT* pvarValue)
        => CWICMetadataQueryReaderCcw.GetMetadataByNameImpl(ref this, wzName, pvarValue);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(IEnumString** ppIEnumString)
        => CWICMetadataQueryReaderCcw.GetEnumeratorImpl(ref this, ppIEnumString);

    /// <summary>
    /// Both pointers must be non-null, otherwise E_INVALIDARG is returned. The PROPVARIANT is
    /// converted to a managed value and handed to the wrapped writer. After the call the managed
    /// value is disposed. Any exception is stored in ExceptionTunnel and returned as its HResult.
    /// </summary>
    public HRESULT SetMetadataByName(char* wzName, PROPVARIANT* pvarValue)
    {
        if (wzName == null || pvarValue == null)
        {
            return E.E_INVALIDARG;
        }

        try
        {
            var name = new string(wzName);
            var value = VariantConverter.FromNative(pvarValue);
            // The writer upcast is tried before the reader upcast; both act on the same value in
            // place.
            WIC.TryUpcastValueRefInPlace<IMetadataQueryWriter>(ref value);
            WIC.TryUpcastValueRefInPlace<IMetadataQueryReader>(ref value);
            GetObject().SetMetadataByName(name, value);
            CWICMetadataReaderCcw.DisposeValue(value);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// The wrapped writer's bool result chooses between S_OK and WINCODEC_ERR_PROPERTYNOTFOUND. A
    /// null name returns E_INVALIDARG.
    /// </summary>
    public HRESULT RemoveMetadataByName(char* wzName)
    {
        if (wzName == null)
        {
            return E.E_INVALIDARG;
        }

        try
        {
            var name = new string(wzName);
            return GetObject().RemoveMetadataByName(name)
                ? HRESULT.S_OK
                : WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// As a module initializer, it registers the factory with both interface IIDs before other code
    /// in the module runs.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CWICMetadataQueryWriterCcw, IMetadataQueryWriter>(
            __uuidof<IWICMetadataQueryWriter>(),
            __uuidof<IWICMetadataQueryReader>());
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICMetadataQueryWriterCcw>();

    /// <summary>
    /// With default packing in a 64-bit process, the 8-byte vtbl pointer comes first, so this
    /// returns 8.
    /// </summary>
    [SkipLocalsInit]
    private static nint GetOffsetOfVtblInternalIUnknown()
    {
        var cwicMetadataQueryWriterCcw = default(CWICMetadataQueryWriterCcw);

        var p1 = (nint)(&cwicMetadataQueryWriterCcw);
        var p2 = (nint)(&cwicMetadataQueryWriterCcw.generatedFields.vtblInternalIUnknown);

        var bytesOffset = p2 - p1;
        return bytesOffset;
    }

    /// <summary>
    /// The internal IUnknown entry points receive the address of vtblInternalIUnknown. Example: a
    /// field address of 2008 minus an offset of 8 gives the struct address 2000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataQueryWriterCcw* GetThisFromInternalIUnknownThis(CWICMetadataQueryWriterCcw* pInternalIUnknownThis)
        => (CWICMetadataQueryWriterCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);

    /// <summary>
    /// When pUnkOuter is null, the public IUnknown calls are routed to this struct's own internal
    /// IUnknown. refCount starts at 0. A failed rent returns the exception's HResult.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IMetadataQueryWriter @object, bool disposeObject)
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
    /// Disposes the wrapped writer only if disposeObject was set, and turns a failure into
    /// FailFastException. ComObject.FreeComObject comes last, after the handle is returned and
    /// pUnkOuter is nulled.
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
    private CWICMetadataQueryWriterCcw* GetThis()
        => (CWICMetadataQueryWriterCcw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataQueryWriter GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// Forwarded to pUnkOuter, so an aggregating outer object controls identity and lifetime.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    /// <summary>
    /// pThis is the struct address, because vtbl is the first field; each HRESULT is returned as
    /// int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CWICMetadataQueryWriterCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CWICMetadataQueryWriterCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CWICMetadataQueryWriterCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetContainerFormat(CWICMetadataQueryWriterCcw* pThis, Guid* arg1) => (int)pThis->GetContainerFormat(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetLocation(CWICMetadataQueryWriterCcw* pThis, uint arg1, char* arg2, uint* arg3) => (int)pThis->GetLocation(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetMetadataByName(CWICMetadataQueryWriterCcw* pThis, char* arg1, PROPVARIANT* arg2) => (int)pThis->GetMetadataByName(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetEnumerator(CWICMetadataQueryWriterCcw* pThis, IEnumString** arg1) => (int)pThis->GetEnumerator(arg1);

    /// <summary>
    /// Writer-only slots that come after the inherited reader methods.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetMetadataByName(CWICMetadataQueryWriterCcw* pThis, char* arg1, PROPVARIANT* arg2) => (int)pThis->SetMetadataByName(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int RemoveMetadataByName(CWICMetadataQueryWriterCcw* pThis, char* arg1) => (int)pThis->RemoveMetadataByName(arg1);

    /// <summary>
    /// Interlocked keeps the count consistent across threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // The returned count comes from the local value, because FinalRelease may have freed the
        // struct.
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);

        if (newRefCount == 0)
        {
            FinalRelease();
        }

        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CWICMetadataQueryWriterCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return (int)pThis->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CWICMetadataQueryWriterCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CWICMetadataQueryWriterCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }
}
