/*
 * Exposes a managed IMetadataPersistStream to native callers as a COM IWICPersistStream, which
 * also answers as IPersistStream and IPersist. The struct holds two vtables: the main interface
 * table, and a separate internal IUnknown that owns the reference count. Public IUnknown calls are
 * forwarded to pUnkOuter, which is an aggregating outer object when there is one and otherwise
 * this object's own internal IUnknown. Initialize must run first. It fills in the vtables and pins
 * the managed object through a pooled GCHandle. When InternalRelease brings the count to zero,
 * FinalRelease disposes the object if this wrapper owns it, returns the handle and frees the
 * struct.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.E;
using static TerraFX.Interop.Windows.S;
using static TerraFX.Interop.Windows.Windows;
using IPersist = TerraFX.Interop.Windows.IPersist;
using IPersistStream = TerraFX.Interop.Windows.IPersistStream;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICPersistStream, IMetadataPersistStream>]
internal unsafe partial struct CWICPersistStreamCcw
    : IWICPersistStream.Interface,
      IPersistStream.Interface,
      IPersist.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IMetadataPersistStream>,
      IComGetObject<IMetadataPersistStream>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetClassID(
        Guid* pClassID)
    {
        // The IPersist and IPersistStream members hand `this` to shared generic helpers, so their
        // behaviour is defined once for every wrapper type.
        return CPersistCcw.GetClassIDImpl<CWICPersistStreamCcw>(ref this, pClassID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT IsDirty()
    {
        return CPersistStreamCcw.IsDirtyImpl<CWICPersistStreamCcw>(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT Load(
        IStream* pStm)
    {
        return CPersistStreamCcw.LoadImpl<CWICPersistStreamCcw>(ref this, pStm);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT Save(
        IStream* pStm,
        BOOL fClearDirty)
    {
        return CPersistStreamCcw.SaveImpl<CWICPersistStreamCcw>(ref this, pStm, fClearDirty);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetSizeMax(
        ULARGE_INTEGER* pcbSize)
    {
        return CPersistStreamCcw.GetSizeMaxImpl<CWICPersistStreamCcw>(ref this, pcbSize);
    }

    public unsafe HRESULT SaveEx(
        IStream* pIStream,
        uint dwPersistOptions,
        BOOL fClearDirty)
    {
        // A null stream is rejected before any managed wrapper is created around it.
        if (pIStream == null)
        {
            return E.E_POINTER;
        }

        try
        {
            using ComStream stream = new(pIStream);

            // The raw option bits are cast to MetadataPersistOptions without checking, so any bits
            // the enum does not define still reach the managed object.
            GetObject().SaveEx(
                stream,
                (MetadataPersistOptions)dwPersistOptions,
                fClearDirty);

            return S.S_OK;
        }
        catch (Exception e)
        {
            // The exception is saved and reported as its HResult instead of being thrown, so it
            // cannot cross into the native caller.
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Runs as a module initializer, so the factory is registered before any code in the module can
    /// ask for this wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<IWICPersistStream>();
        // The base IIDs follow the interface chain IWICPersistStream → IPersistStream → IPersist,
        // so a query for any of them resolves to this wrapper type.
        ReadOnlySpan<Guid> baseIIDs = [__uuidof<IPersistStream>(), __uuidof<IPersist>()];

        ComObject.RegisterCcwFactory<CWICPersistStreamCcw, IMetadataPersistStream>(iid, baseIIDs);
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CWICPersistStreamCcw>();

    /// <summary>
    /// Measures the byte distance from the struct's start to its internal IUnknown vtable field.
    /// Only addresses are taken, which is why the instance can stay uninitialized.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CWICPersistStreamCcw s;
        Unsafe.SkipInit(out s);
        void* p = &s.generatedFields.vtblInternalIUnknown;
        return ((nint)p - (nint)(&s)) / 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CWICPersistStreamCcw* GetThisFromInternalIUnknownThis(
        CWICPersistStreamCcw* pInternalIUnknownThis)
    {
        // Internal IUnknown pointers point at vtblInternalIUnknown, not at the struct start. For
        // example, if the offset were 8, the pointer 0x1008 maps back to 0x1000.
        return (CWICPersistStreamCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    public unsafe HRESULT Initialize(
        IUnknown* pUnkOuter,
        IMetadataPersistStream @object,
        bool disposeObject)
    {
        // The main thunks take the incoming pointer as the struct itself, whereas the internal
        // ones shift it by offsetof_vtblInternalIUnknown.
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so the caller must AddRef once before handing the object out,
        // or the first Release would underflow it.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter == null)
        {
            // This object is not aggregated, which means we need to handle
            // our own reference counting etc. So we set ourselves as the
            // pUnkOuter
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        // Try to rent a GCHandle from the pool and store it in the COM Callable Wrapper
        try
        {
            // If renting fails, the vtables and the outer pointer are already set but no handle is
            // held, and the failure is returned as an HRESULT.
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            // We catch all the exceptions here because no exception should cross the native<->managed boundary
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }

        return S.S_OK;
    }

    private unsafe void FinalRelease()
    {
        if (generatedFields.disposeObject)
        {
            try
            {
                (GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                // A failure while disposing cannot be reported through Release, so it is escalated
                // to a fail-fast exception.
                throw new FailFastException(e);
            }
        }

        // After the handle is returned, GetObject no longer reaches the managed object.
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;

        // This needs to happen last as this class is responsible for
        // ownership of itself.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CWICPersistStreamCcw* GetThis()
    {
        // Valid only because native callers reach instances of this struct through raw pointers,
        // as the thunks show, rather than as movable managed values.
        return (CWICPersistStreamCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMetadataPersistStream GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// Holds all per-instance COM state. vtbl is the table native callers see, and refCount is
    /// changed only through Interlocked operations.
    /// </summary>
    private struct GeneratedFields
    {
        public unsafe IWICPersistStream.Vtbl<CWICPersistStreamCcw>* vtbl;
        public unsafe IUnknown.Vtbl<CWICPersistStreamCcw>* vtblInternalIUnknown;
        public unsafe IUnknown* pUnkOuter;
        public GCHandleT<IMetadataPersistStream> objectHandle;
        public bool disposeObject;
        public int refCount;
    }

#pragma warning disable CA1051 // Do not declare visible instance fields
    private GeneratedFields generatedFields;
#pragma warning restore CA1051 // Do not declare visible instance fields

    /// <summary>
    /// The outer object decides identity and lifetime. That is the outer aggregator when the object
    /// is aggregated, and this wrapper's internal IUnknown otherwise.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject) => (*generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint AddRef() => (*generatedFields.pUnkOuter).AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe uint Release() => (*generatedFields.pUnkOuter).Release();

    /// <summary>
    /// Each of these static entry points fills one vtable slot. Each converts the HRESULT to the
    /// int that native code expects and calls the matching instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CWICPersistStreamCcw* pThis, Guid* arg1, void** arg2) => (int)(*pThis).QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CWICPersistStreamCcw* pThis) => (*pThis).AddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CWICPersistStreamCcw* pThis) => (*pThis).Release();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetClassID(CWICPersistStreamCcw* pThis, Guid* arg1) => (int)(*pThis).GetClassID(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int IsDirty(CWICPersistStreamCcw* pThis) => (int)(*pThis).IsDirty();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int Load(CWICPersistStreamCcw* pThis, IStream* arg1) => (int)(*pThis).Load(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int Save(CWICPersistStreamCcw* pThis, IStream* arg1, BOOL arg2) => (int)(*pThis).Save(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetSizeMax(CWICPersistStreamCcw* pThis, ULARGE_INTEGER* arg1) => (int)(*pThis).GetSizeMax(arg1);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int LoadEx(CWICPersistStreamCcw* pThis, IStream* arg1, Guid* arg2, uint arg3) => (int)(*pThis).LoadEx(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int SaveEx(CWICPersistStreamCcw* pThis, IStream* arg1, uint arg2, BOOL arg3) => (int)(*pThis).SaveEx(arg1, arg2, arg3);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Interlocked.Decrement makes this safe when threads release at the same time: only the
        // call that brings the count to exactly zero runs FinalRelease.
        int remaining = Interlocked.Decrement(ref generatedFields.refCount);
        if (remaining == 0)
        {
            FinalRelease();
        }

        // The local count is returned because FinalRelease may already have freed this struct's
        // memory.
        return (uint)remaining;
    }

    /// <summary>
    /// These thunks are the entries in the internal IUnknown vtable, and they shift the pointer
    /// back to the struct before calling the instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(CWICPersistStreamCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => (int)(*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CWICPersistStreamCcw* pInternalIUnknownThis) => (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CWICPersistStreamCcw* pInternalIUnknownThis) => (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();

    /// <summary>
    /// These statics are set up once per type and shared by all instances. Initialize copies the
    /// vtable pointers into each instance.
    /// </summary>
    private static readonly unsafe IWICPersistStream.Vtbl<CWICPersistStreamCcw>* vtblStatic = CreateVtbl();

    private static readonly unsafe IUnknown.Vtbl<CWICPersistStreamCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
