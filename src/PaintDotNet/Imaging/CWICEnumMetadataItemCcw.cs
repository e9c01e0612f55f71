/*
 * Exposes a managed IMetadataItemEnumerator to native code as a COM IWICEnumMetadataItem object
 * laid out in unmanaged memory. Native calls enter through the UnmanagedCallersOnly static thunks,
 * which receive the struct pointer and forward to instance methods. Those methods fetch the
 * enumerator from a GC handle and turn any exception into an HRESULT, recording it with
 * ExceptionTunnel. IUnknown calls on the public table go to pUnkOuter, which is either an
 * aggregating outer object or this struct's own internal IUnknown. The internal IUnknown thunks
 * shift the pointer back to the struct start and keep refCount. Initialize must run before any
 * other call, and when refCount drops to zero FinalRelease tears the object down.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<IWICEnumMetadataItem, IMetadataItemEnumerator>]
internal unsafe partial struct CWICEnumMetadataItemCcw
    : IWICEnumMetadataItem.Interface,
      IUnknown.Interface,
      INativeGuid,
      global::PaintDotNet.Interop.IComCallableWrapper<IMetadataItemEnumerator>,
      global::PaintDotNet.Interop.IComGetObject<IMetadataItemEnumerator>
{
    /// <summary>
    /// Built once per type; Initialize stores these same pointers into every instance, so all
    /// instances share one pair of method tables.
    /// </summary>
    private static readonly IWICEnumMetadataItem.Vtbl<CWICEnumMetadataItemCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICEnumMetadataItemCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Byte distance from the struct start to the vtblInternalIUnknown field, used to turn an
    /// internal IUnknown pointer back into a pointer to the whole struct.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// All per-instance state; its first field is the public table pointer, so a pointer to this
    /// struct is also a usable interface pointer.
    /// </summary>
    private GeneratedFields gen_fld;

    // Next
    public HRESULT Next(uint celt, PROPVARIANT* rgeltSchema, PROPVARIANT* rgeltId, PROPVARIANT* rgeltValue, uint* pceltFetched)
    {
        // Ids are a required output; the schema and value arrays may be null and are then skipped
        // in every step below.
        if (rgeltId == null)
        {
            return E.E_INVALIDARG;
        }

        // Without a fetched-count pointer the caller could not tell how many slots were filled, so
        // only single-item requests are accepted then.
        if (pceltFetched == null && celt != 1)
        {
            return E.E_INVALIDARG;
        }

        // Every requested slot is initialized before any is filled, so slots past the end of the
        // enumeration are still in a defined state when S_FALSE comes back.
        for (uint i = 0; i < celt; ++i)
        {
            CWICMetadataReaderCcw.InitOut(rgeltSchema == null ? null : rgeltSchema + i);
            CWICMetadataReaderCcw.InitOut(rgeltId + i);
            CWICMetadataReaderCcw.InitOut(rgeltValue == null ? null : rgeltValue + i);
        }

        if (pceltFetched != null)
        {
            *pceltFetched = 0;
        }
        
        // fetched is both the count that gets reported and the index of the next slot to write.
        var fetched = 0u;

        try
        {
            var obj = GetObject();
            // fetched < celt is tested first, so no extra item is pulled from the enumerator once
            // the arrays are full.
            while (fetched < celt && obj.TryGetNext(out var item))
            {
                // The item is disposed right after ItemToNative has written it into the output
                // PROPVARIANTs.
                using (item)
                {
                    CWICMetadataReaderCcw.ItemToNative(
                        item,
                        rgeltSchema == null ? null : rgeltSchema + fetched,
                        rgeltId + fetched,
                        rgeltValue == null ? null : rgeltValue + fetched);
                }

                ++fetched;
            }

            if (pceltFetched != null)
            {
                *pceltFetched = fetched;
            }

            // Example: celt 5 with 3 items left fills slots 0 to 2, sets *pceltFetched to 3 and
            // returns S_FALSE; celt 0 fetches nothing and returns S_OK.
            return fetched == celt ? S.S_OK : S.S_FALSE;
        }
        catch (Exception e)
        {
            // The slot at index fetched may be partly written if ItemToNative threw, so the loop
            // includes it, bounded by celt; clearing every touched slot keeps partial results from
            // escaping with a failure code.
            for (uint i = 0; i <= fetched && i < celt; ++i)
            {
                CWICMetadataReaderCcw.ClearOut(rgeltSchema == null ? null : rgeltSchema + i);
                CWICMetadataReaderCcw.ClearOut(rgeltId + i);
                CWICMetadataReaderCcw.ClearOut(rgeltValue == null ? null : rgeltValue + i);
            }
            
            // Records the exception for the current thread and returns its HResult as the COM
            // result.
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }
    
    // Skip
    public HRESULT Skip(uint celt)
    {
        try
        {
            // The enumerator takes an int, so larger counts are clamped; celt 4000000000 asks for
            // 2147483647, and the comparison with celt then yields S_FALSE.
            int count = (int)Math.Min(celt, int.MaxValue);
            int skipped = GetObject().Skip(count);
            return skipped == celt ? S.S_OK : S.S_FALSE;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }
    
    // Reset
    public HRESULT Reset()
    {
        try
        {
            GetObject().Reset();
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// The managed clone is handed to ComObject.GetIUnknown, which writes the interface pointer;
    /// the local clone is disposed when the method returns.
    /// </summary>
    public HRESULT Clone(IWICEnumMetadataItem** ppIEnumMetadataItem)
    {
        if (ppIEnumMetadataItem == null)
        {
            return E.E_POINTER;
        }
        
        *ppIEnumMetadataItem = null;
        
        try
        {
            using var clonedEnumerator = GetObject().Clone();
            return ComObject.GetIUnknown(clonedEnumerator, ppIEnumMetadataItem);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Runs when the module loads, registering this wrapper with ComObject as the factory for
    /// IWICEnumMetadataItem over IMetadataItemEnumerator.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CWICEnumMetadataItemCcw, IMetadataItemEnumerator>(__uuidof<IWICEnumMetadataItem>());
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICEnumMetadataItemCcw>();

    /// <summary>
    /// Only the address of a field is taken on an uninitialized local, so skipping
    /// zero-initialization does not change the result.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CWICEnumMetadataItemCcw temp;
        Unsafe.SkipInit(out temp);
        return ((nint)(&temp.gen_fld.vtblInternalIUnknown) - (nint)Unsafe.AsPointer(ref temp))
            / sizeof(byte);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICEnumMetadataItemCcw* GetThisFromInternalIUnknownThis(CWICEnumMetadataItemCcw* pInternalIUnknownThis)
    {
        // Example: if the field sits at byte 8, a call made through internal pointer p yields p
        // minus 8, the start of the struct.
        return (CWICEnumMetadataItemCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    // ReSharper disable once InconsistentNaming
    public HRESULT Initialize(
        IUnknown* pUnkOuter,
        IMetadataItemEnumerator @object,
        bool disposeObject)
    {
        gen_fld.vtbl = vtblStatic;
        gen_fld.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        gen_fld.pUnkOuter = pUnkOuter;
        // The count starts at 0, so the object stays alive only once something calls
        // InternalAddRef.
        gen_fld.refCount = 0;
        gen_fld.disposeObject = disposeObject;

        // With no outer object, public IUnknown calls route to this object's own internal
        // IUnknown, so counting and QueryInterface end in the internal methods either way.
        if (pUnkOuter == null)
        {
            gen_fld.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A normal-type GC handle keeps the managed enumerator alive for as long as native
            // code holds this wrapper.
            gen_fld.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }

        return S.S_OK;
    }

    /// <summary>
    /// Called once refCount reaches zero; a failure during disposal fails fast instead of
    /// propagating out of a native Release call.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception e)
        {
            throw new FailFastException(e);
        }

        // The enumerator is disposed only when ownership was passed to Initialize through
        // disposeObject.
        if (gen_fld.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception e)
            {
                throw new FailFastException(e);
            }
        }

        // The handle is returned after disposal because disposal reads the object through that
        // handle.
        GCHandlePool.Shared.Return(ref gen_fld.objectHandle, GCHandleType.Normal);
        gen_fld.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICEnumMetadataItemCcw* GetThis() =>
        (CWICEnumMetadataItemCcw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataItemEnumerator GetObject() => gen_fld.objectHandle.Target;

    /// <summary>
    /// Public IUnknown methods forward to pUnkOuter, so identity and lifetime follow the outer
    /// object when aggregated.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) =>
        gen_fld.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => gen_fld.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => gen_fld.pUnkOuter->Release();

    // QueryInterface
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CWICEnumMetadataItemCcw* pThis, Guid* arg1, void** arg2) =>
        (int)pThis->QueryInterface(arg1, arg2);

    // AddRef
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CWICEnumMetadataItemCcw* pThis) =>
        pThis->AddRef();

    // Release
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CWICEnumMetadataItemCcw* pThis) =>
        pThis->Release();

    // Next
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int Next(
        CWICEnumMetadataItemCcw* pThis,
        uint arg1,
        PROPVARIANT* arg2,
        PROPVARIANT* arg3,
        PROPVARIANT* arg4,
        uint* arg5) =>
        (int)pThis->Next(arg1, arg2, arg3, arg4, arg5);

    // Skip
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int Skip(
        CWICEnumMetadataItemCcw* pThis,
        uint arg1) =>
        (int)pThis->Skip(arg1);

    // Reset
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int Reset(CWICEnumMetadataItemCcw* pThis) =>
        (int)pThis->Reset();

    // Clone
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int Clone(
        CWICEnumMetadataItemCcw* pThis,
        IWICEnumMetadataItem** arg1) =>
        (int)pThis->Clone(arg1);

    /// <summary>
    /// Interlocked keeps the count correct when references are added and released on different
    /// threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref gen_fld.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int refCount = Interlocked.Decrement(ref gen_fld.refCount);
        // Only the decrement that lands exactly on zero triggers FinalRelease.
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    // IUnknown::InternalQueryInterface
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CWICEnumMetadataItemCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        CWICEnumMetadataItemCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return (int)pThis->InternalQueryInterface(riid, ppvObject);
    }

    // IUnknown::InternalAddRef
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CWICEnumMetadataItemCcw* pInternalIUnknownThis)
    {
        CWICEnumMetadataItemCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    // IUnknown::InternalRelease
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CWICEnumMetadataItemCcw* pInternalIUnknownThis)
    {
        CWICEnumMetadataItemCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }

    /// <summary>
    /// Per-instance layout: the public table pointer first, the internal IUnknown table pointer
    /// second, then the owning state.
    /// </summary>
    private struct GeneratedFields
    {
        /// <summary>
        /// This is the first field of a COM object. IUnknown implementations delegate onto this implementation.
        /// </summary>
        public IWICEnumMetadataItem.Vtbl<CWICEnumMetadataItemCcw>* vtbl;

        /// <summary>
        /// This is the second field of a COM object, and points to the internal table of callers. This emulates a lot of what
        /// C++ compilers might do for a COM implementation.
        /// </summary>
        public IUnknown.Vtbl<CWICEnumMetadataItemCcw>* vtblInternalIUnknown;

        /// <summary>
        /// This field holds the controlling IUnknown passed to <see cref="Initialize"/> (as <c>pUnkOuter</c>);
        /// if the CCW is non-aggregated it instead holds a computed IUnknown.
        /// </summary>
        public IUnknown* pUnkOuter;

        /// <summary>
        /// Pooled GC handle holding the wrapped enumerator; GetObject reads its Target and
        /// FinalRelease returns it to GCHandlePool.Shared.
        /// </summary>
        public GCHandleT<IMetadataItemEnumerator> objectHandle;

        public bool disposeObject;

        /// <summary>
        /// Changed only through InternalAddRef and InternalRelease.
        /// </summary>
        public int refCount;
    }
}
