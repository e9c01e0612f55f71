/*
 * Exposes a managed IPersist object to native code as a COM object built from an unmanaged struct.
 * Native callers enter through the UnmanagedCallersOnly static methods via two vtables. The public
 * IPersist table forwards QueryInterface, AddRef and Release to pUnkOuter. The internal IUnknown
 * table drives the object's own reference count. Initialize must run first: it points pUnkOuter at
 * an aggregating outer object or, when none is given, at the internal IUnknown, and keeps the
 * managed object alive through a pooled GC handle. When the internal count falls to zero,
 * FinalRelease optionally disposes the managed object, returns the handle and hands the instance
 * to ComObject.FreeComObject.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

using Windows = TerraFX.Interop.Windows.Windows;

[ComCallableWrapperImpl<TerraFX.Interop.Windows.IPersist, IPersist>]
internal unsafe partial struct CPersistCcw
    : TerraFX.Interop.Windows.IPersist.Interface,
    INativeGuid,
    IComCallableWrapper<IPersist>,
    IComGetObject<IPersist>
{
    /// <summary>
    /// Holds all per-instance state, and its field order matters: the address of vtbl serves as the
    /// object pointer, and the address of vtblInternalIUnknown serves as a second, inner IUnknown
    /// pointer.
    /// </summary>
    private struct GeneratedFields()
    {
        public                                      TerraFX.Interop.Windows.IPersist.Vtbl<CPersistCcw>* vtbl = null;
        /// <summary>
        /// The address of this field is what inner IUnknown callers hold. The static
        /// InternalQueryInterface, InternalAddRef and InternalRelease map it back to the struct
        /// using offsetof_vtblInternalIUnknown.
        /// </summary>
        public                                      IUnknown.Vtbl<CPersistCcw>* vtblInternalIUnknown = null;
        /// <summary>
        /// Target of every public IUnknown call: the aggregating outer object, or this object's own
        /// internal IUnknown when it is not aggregated.
        /// </summary>
        public                                               IUnknown*          pUnkOuter = null;
        /// <summary>
        /// A Normal handle rented from GCHandlePool; it keeps the managed object alive while native
        /// references exist and is returned in FinalRelease.
        /// </summary>
        public                                      GCHandleT<IPersist>        objectHandle;
        public                                                    bool          disposeObject;
        /// <summary>
        /// Counts only references taken through the internal IUnknown; Initialize sets it to 0, and
        /// FinalRelease runs when it is decremented back to 0.
        /// </summary>
        public                                                     int          refCount;
    }

    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetClassID(Guid* pClassID)
    {
        // Goes through a generic static helper so that CPersistStreamCcw can reuse the same
        // GetClassID logic.
        return GetClassIDImpl<CPersistCcw>(ref this, pClassID);
    }
    
    [ModuleInitializer]
    internal static void Register()
    {
        var iid = Windows.__uuidof<TerraFX.Interop.Windows.IPersist>();
        // Registers the factory under the native IPersist IID; the empty collection supplies no
        // base-interface IIDs.
        ComObject.RegisterCcwFactory<CPersistCcw, IPersist>(iid, []);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CPersistCcw>();

    /// <summary>
    /// Built once per type and shared by every instance, because Initialize only stores these
    /// pointers.
    /// </summary>
    private static readonly TerraFX.Interop.Windows.IPersist.Vtbl<CPersistCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CPersistCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Byte offset of vtblInternalIUnknown inside the struct, measured once from the actual layout.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses of this local are taken and its contents are never read, so it need
        // not be zeroed.
        Unsafe.SkipInit<CPersistCcw>(out var tag);
        
        // Example: if vtblInternalIUnknown sits 8 bytes after the start of the struct, this
        // returns 8.
        return (byte*)&tag.generatedFields.vtblInternalIUnknown - (byte*)&tag;
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CPersistCcw* GetThisFromInternalIUnknownThis(CPersistCcw* pInternalIUnknownThis)
    {
        // Reverses the offset: an inner pointer at 0x1008 with an offset of 8 yields the struct at
        // 0x1000.
        return (CPersistCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Must run on the instance before any native use. Since refCount starts at 0, the caller must
    /// add the first reference.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IPersist @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // When not aggregated, public IUnknown calls loop back to the internal IUnknown, so both
        // tables share one count.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
        }

        try
        {
            // If renting fails, the vtables and pUnkOuter are already set but objectHandle is not.
            // The failure is returned as an HRESULT rather than thrown across the native boundary.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
        
        return HRESULT.S_OK;
    }

    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception e)
        {
            throw new FailFastException(e);
        }

        // Disposal happens only when Initialize was told to own the object. It must come before
        // the handle is returned, because GetObject reads through that handle.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                // Release returns only a count and cannot report an error, so a dispose failure is
                // rethrown wrapped in FailFastException.
                throw new FailFastException(e);
            }
        }
        
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);

        generatedFields.pUnkOuter = null;

        // The final step; no field of this instance may be touched after it.
        ComObject.FreeComObject<CPersistCcw>(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CPersistCcw* GetThis()
    {
        return (CPersistCcw*)Unsafe.AsPointer(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPersist GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // Public IUnknown methods never touch refCount directly; when aggregated, identity and
        // lifetime belong to the outer object.
        return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return this.generatedFields.pUnkOuter->AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return this.generatedFields.pUnkOuter->Release();
    }

    /// <summary>
    /// Native vtable entry point. pThis is the struct address because vtbl is the first field, and
    /// each HRESULT is cast to int for the native signature.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CPersistCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CPersistCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CPersistCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetClassID(CPersistCcw* pThis, Guid* arg1)
    {
        return (int)pThis->GetClassID(arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Atomic, because native clients may add and release references from several threads.
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        var result = Interlocked.Decrement(ref this.generatedFields.refCount);

        // Only the call that brings the count to 0 runs FinalRelease.
        if (result == 0)
        {
            this.FinalRelease();
        }
        
        return (uint)result;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CPersistCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CPersistCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CPersistCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
