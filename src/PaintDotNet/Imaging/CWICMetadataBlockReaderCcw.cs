/*
 * Exposes a managed IMetadataBlockReader to native code as a COM IWICMetadataBlockReader object in
 * unmanaged memory. Native calls enter through the UnmanagedCallersOnly thunks and reach public
 * instance methods. These pass ref this to generic static Impl methods constrained to
 * IComGetObject<IMetadataBlockReader>, so any unmanaged struct that can supply the reader can
 * reuse the same logic. The Impl methods clear the output first, call the reader, and turn
 * exceptions into HRESULTs recorded with ExceptionTunnel. Lifetime follows the same pattern:
 * IUnknown calls go to pUnkOuter, the internal IUnknown keeps refCount, and FinalRelease tears the
 * object down at zero.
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

[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<IWICMetadataBlockReader, IMetadataBlockReader>]
internal unsafe partial struct CWICMetadataBlockReaderCcw
    : IWICMetadataBlockReader.Interface,
      IUnknown.Interface,
      INativeGuid,
      global::PaintDotNet.Interop.IComCallableWrapper<IMetadataBlockReader>,
      global::PaintDotNet.Interop.IComGetObject<IMetadataBlockReader>
{
    /// <summary>
    /// Built once per type; Initialize stores these same pointers into every instance.
    /// </summary>
    private static readonly IWICMetadataBlockReader.Vtbl<CWICMetadataBlockReaderCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CWICMetadataBlockReaderCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Byte distance from the struct start to vtblInternalIUnknown, subtracted to recover the
    /// struct from an internal IUnknown pointer.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// All per-instance state; the public table pointer comes first, so a pointer to this struct
    /// doubles as an interface pointer.
    /// </summary>
    private GeneratedFields gen_fld;

    /// <summary>
    /// Each public method forwards ref this to a static Impl method, so the work happens against
    /// whatever GetObject returns for that struct.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetContainerFormat(Guid* pguidContainerFormat) =>
        GetContainerFormatImpl(ref this, pguidContainerFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetCount(uint* pcCount) =>
        GetCountImpl(ref this, pcCount);

    /// <summary>
    /// Generic over the struct type so other wrappers holding an IMetadataBlockReader can share
    /// this count logic.
    /// </summary>
    internal static HRESULT GetCountImpl<TSelf>(ref TSelf self, uint* pcCount)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<IMetadataBlockReader>
    {
        // A null pointer is rejected before anything runs; otherwise the count is zeroed so a
        // failure still leaves 0 behind.
        if (pcCount == null)
        {
            return E.E_POINTER;
        }

        *pcCount = 0;
        
        // The checked cast throws on a negative Count, for example -1, so the caller gets that
        // exception's HResult instead of a huge unsigned count.
        try
        {
            *pcCount = checked((uint)self.GetObject().Count);
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetReaderByIndex(
        uint nIndex,
        IWICMetadataReader** ppIMetadataReader) =>
        GetReaderByIndexImpl(ref this, nIndex, ppIMetadataReader);

    internal static HRESULT GetReaderByIndexImpl<TSelf>(ref TSelf self, uint nIndex, IWICMetadataReader** ppIMetadataReader)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<IMetadataBlockReader>
    {
        if (ppIMetadataReader == null)
        {
            return E.E_POINTER;
        }

        *ppIMetadataReader = null;
        
        try
        {
            // Indices above int.MaxValue cannot fit the reader's int parameter, so they throw
            // ValueOutOfRangeException, which the catch turns into its HResult.
            if (nIndex > int.MaxValue)
            {
                throw new ValueOutOfRangeException();
            }

            // The reader is disposed when the method returns, after ComObject.GetIUnknown has
            // written the interface pointer to the caller's slot.
            using var reader = self.GetObject().GetReaderByIndex((int)nIndex);
            return ComObject.GetIUnknown(reader, ppIMetadataReader);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetEnumerator(IEnumUnknown** ppIEnumMetadata) =>
        GetEnumeratorImpl(ref this, ppIEnumMetadata);

    internal static HRESULT GetEnumeratorImpl<TSelf>(ref TSelf self, IEnumUnknown** ppIEnumMetadata)
        where TSelf : unmanaged, global::PaintDotNet.Interop.IComGetObject<IMetadataBlockReader>
    {
        if (ppIEnumMetadata == null)
        {
            return E.E_POINTER;
        }

        *ppIEnumMetadata = null;
        
        try
        {
            // A MetadataBlockReaderEnumerator over the reader is wrapped and handed out as
            // IEnumUnknown; the local enumerator is disposed on return.
            using var enumerator = new MetadataBlockReaderEnumerator(self.GetObject());
            return ComObject.GetIUnknown(enumerator, ppIEnumMetadata);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Runs when the module loads, registering this wrapper with ComObject as the factory for
    /// IWICMetadataBlockReader over IMetadataBlockReader.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject.RegisterCcwFactory<CWICMetadataBlockReaderCcw, IMetadataBlockReader>(__uuidof<IWICMetadataBlockReader>());
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICMetadataBlockReaderCcw>();

    /// <summary>
    /// Only a field address is taken on the uninitialized local, so skipping zero-initialization
    /// does not change the result.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CWICMetadataBlockReaderCcw temp;
        Unsafe.SkipInit(out temp);
        return ((nint)(&temp.gen_fld.vtblInternalIUnknown) - (nint)Unsafe.AsPointer(ref temp))
            / sizeof(byte);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICMetadataBlockReaderCcw* GetThisFromInternalIUnknownThis(CWICMetadataBlockReaderCcw* pInternalIUnknownThis)
    {
        // Example: with the field at byte 8, internal pointer p maps to p minus 8, the struct
        // start.
        return (CWICMetadataBlockReaderCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    // ReSharper disable once InconsistentNaming
    public HRESULT Initialize(
        IUnknown* pUnkOuter,
        IMetadataBlockReader @object,
        bool disposeObject)
    {
        gen_fld.vtbl = vtblStatic;
        gen_fld.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        gen_fld.pUnkOuter = pUnkOuter;
        // The count starts at 0, so the object stays alive only once something calls
        // InternalAddRef.
        gen_fld.refCount = 0;
        gen_fld.disposeObject = disposeObject;

        // Without an outer object the public IUnknown methods call this object's own internal
        // IUnknown, so both paths end in the same counting.
        if (pUnkOuter == null)
        {
            gen_fld.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A normal-type GC handle keeps the reader alive while native code holds this wrapper.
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
    /// Called once refCount reaches zero; disposal failures fail fast rather than escape through a
    /// native Release call.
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

        // Disposal happens only if Initialize was given ownership through disposeObject.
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

        // The handle goes back to the pool after disposal, which still reads the reader through
        // it.
        GCHandlePool.Shared.Return(ref gen_fld.objectHandle, GCHandleType.Normal);
        gen_fld.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CWICMetadataBlockReaderCcw* GetThis() =>
        (CWICMetadataBlockReaderCcw*)Unsafe.AsPointer(ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataBlockReader GetObject() => gen_fld.objectHandle.Target;

    /// <summary>
    /// Public IUnknown calls go to pUnkOuter, so identity and lifetime follow the outer object when
    /// aggregated.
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
    private static int QueryInterface(CWICMetadataBlockReaderCcw* pThis, Guid* arg1, void** arg2) =>
        (int)pThis->QueryInterface(arg1, arg2);

    // AddRef
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CWICMetadataBlockReaderCcw* pThis) =>
        pThis->AddRef();

    // Release
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CWICMetadataBlockReaderCcw* pThis) =>
        pThis->Release();

    // GetContainerFormat
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetContainerFormat(
        CWICMetadataBlockReaderCcw* pThis,
        Guid* arg1) =>
        (int)pThis->GetContainerFormat(arg1);

    // GetCount
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetCount(
        CWICMetadataBlockReaderCcw* pThis,
        uint* arg1) =>
        (int)pThis->GetCount(arg1);

    // GetReaderByIndex
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetReaderByIndex(
        CWICMetadataBlockReaderCcw* pThis,
        uint arg1,
        IWICMetadataReader** arg2) =>
        (int)pThis->GetReaderByIndex(arg1, arg2);

    // GetEnumerator
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetEnumerator(
        CWICMetadataBlockReaderCcw* pThis,
        IEnumUnknown** arg1) =>
        (int)pThis->GetEnumerator(arg1);

    /// <summary>
    /// Interlocked keeps the count correct across threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref gen_fld.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the decrement that reaches exactly zero runs FinalRelease.
        int refCount = Interlocked.Decrement(ref gen_fld.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        return (uint)refCount;
    }

    // IUnknown::InternalQueryInterface
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CWICMetadataBlockReaderCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        CWICMetadataBlockReaderCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return (int)pThis->InternalQueryInterface(riid, ppvObject);
    }

    // IUnknown::InternalAddRef
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CWICMetadataBlockReaderCcw* pInternalIUnknownThis)
    {
        CWICMetadataBlockReaderCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    // IUnknown::InternalRelease
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CWICMetadataBlockReaderCcw* pInternalIUnknownThis)
    {
        CWICMetadataBlockReaderCcw* pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }

    /// <summary>
    /// Per-instance layout: public table pointer, internal IUnknown table pointer, then the owning
    /// state.
    /// </summary>
    private struct GeneratedFields
    {
        /// <summary>
        /// This is the first field of a COM object. IUnknown implementations delegate onto this implementation.
        /// </summary>
        public IWICMetadataBlockReader.Vtbl<CWICMetadataBlockReaderCcw>* vtbl;

        /// <summary>
        /// This is the second field of a COM object, and points to the internal table of callers. This emulates a lot of what
        /// C++ compilers might do for a COM implementation.
        /// </summary>
        public IUnknown.Vtbl<CWICMetadataBlockReaderCcw>* vtblInternalIUnknown;

        /// <summary>
        /// This field holds the controlling IUnknown passed to <see cref="Initialize"/> (as <c>pUnkOuter</c>);
        /// if the CCW is non-aggregated it instead holds a computed IUnknown.
        /// </summary>
        public IUnknown* pUnkOuter;

        /// <summary>
        /// Pooled GC handle to the wrapped reader; GetObject reads its Target.
        /// </summary>
        public GCHandleT<IMetadataBlockReader> objectHandle;

        public bool disposeObject;

        /// <summary>
        /// Changed only through InternalAddRef and InternalRelease.
        /// </summary>
        public int refCount;
    }
}
