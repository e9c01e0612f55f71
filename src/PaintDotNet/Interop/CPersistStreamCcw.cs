/*
 * Exposes a managed IPersistStream object to native code as a COM object, using the same layout
 * and lifetime scheme as CPersistCcw. A public vtable forwards its IUnknown methods to pUnkOuter,
 * and an inner IUnknown vtable owns the reference count. A pooled GC handle reaches the managed
 * object, and FinalRelease runs when the count reaches zero. IsDirty, Load and Save each go
 * through a generic static helper that turns results and exceptions into HRESULTs, while
 * GetClassID reuses the helper of CPersistCcw. Load and Save wrap the native IStream in a
 * ComStream that lives only for that one call.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

using Windows = TerraFX.Interop.Windows.Windows;

[ComCallableWrapperImpl<TerraFX.Interop.Windows.IPersistStream, IPersistStream>]
internal unsafe partial struct CPersistStreamCcw
    : TerraFX.Interop.Windows.IPersistStream.Interface,
    INativeGuid,
    IComCallableWrapper<IPersistStream>,
    IComGetObject<IPersistStream>
{
    /// <summary>
    /// Same field order as in CPersistCcw: vtbl comes first so that a COM pointer equals the struct
    /// address, followed by the inner IUnknown vtable.
    /// </summary>
    private struct GeneratedFields()
    {
        public                                              TerraFX.Interop.Windows.IPersistStream.Vtbl<CPersistStreamCcw>* vtbl = null;
        public                                                  IUnknown.Vtbl<CPersistStreamCcw>* vtblInternalIUnknown = null;
        public                                                   IUnknown*          pUnkOuter = null;
        /// <summary>
        /// A Normal handle keeping the IPersistStream object alive; GetObject reads its target
        /// until FinalRelease returns it.
        /// </summary>
        public                                               GCHandleT<IPersistStream>                objectHandle;
        public                                                        bool          disposeObject;
        /// <summary>
        /// Counts only inner IUnknown references; Initialize sets it to 0.
        /// </summary>
        public                                                         int          refCount;
    }

    private GeneratedFields generatedFields;
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetClassID(Guid* pClassID)
    {
        // GetClassID belongs to IPersist, the COM base of IPersistStream, so the generic helper
        // from CPersistCcw serves here too.
        return CPersistCcw.GetClassIDImpl<CPersistStreamCcw>(ref this, pClassID);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT IsDirty()
    {
        return IsDirtyImpl(ref this);
    }

    /// <summary>
    /// Generic over any unmanaged wrapper exposing IComGetObject&lt;IPersistStream&gt;, so the same
    /// translation can serve other wrapper structs.
    /// </summary>
    internal static HRESULT IsDirtyImpl<TSelf>(ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IPersistStream>
    {
        try
        {
            // Maps the managed bool to the COM convention: S_OK means the object is dirty, and
            // S_FALSE means it is clean.
            return self.GetObject().IsDirty ? HRESULT.S_OK : HRESULT.S_FALSE;
        }
        catch (Exception e)
        {
            // Exceptions must not escape into native callers, so the exception is recorded with
            // ExceptionTunnel and its HResult is returned instead.
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT Load(IStream* pStm)
    {
        return LoadImpl(ref this, pStm);
    }

    internal static HRESULT LoadImpl<TSelf>(ref TSelf self, IStream* pStm)
        where TSelf : unmanaged, IComGetObject<IPersistStream>
    {
        // A null stream is rejected with E_POINTER before the managed object is touched.
        if (pStm == null)
        {
            return HRESULT.E_POINTER;
        }

        try
        {
            // The ComStream is disposed as soon as Load returns or throws, so the managed object
            // can use it only during Load.
            using var stream = new ComStream(pStm);
            self.GetObject().Load(stream);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT Save(IStream* pStm, BOOL fClearDirty)
    {
        return SaveImpl(ref this, pStm, fClearDirty);
    }

    internal static HRESULT SaveImpl<TSelf>(ref TSelf self, IStream* pStm, BOOL fClearDirty)
        where TSelf : unmanaged, IComGetObject<IPersistStream>
    {
        // Uses the same null check and exception translation as LoadImpl.
        if (pStm == null)
        {
            return HRESULT.E_POINTER;
        }
        
        try
        {
            using var stream = new ComStream(pStm);
            // fClearDirty is passed through unchanged; whether the dirty state is reset is up to
            // the managed Save.
            self.GetObject().Save(stream, fClearDirty);
            return HRESULT.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return (HRESULT)e.HResult;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetSizeMax(ULARGE_INTEGER* pcbSize)
    {
        return GetSizeMaxImpl(ref this, pcbSize);
    }
    
    [ModuleInitializer]
    internal static void Register()
    {
        var iid = Windows.__uuidof<TerraFX.Interop.Windows.IPersistStream>();
        // IPersistStream derives from IPersist in COM, so the IPersist IID is given as the base
        // interface at registration.
        var iidBaseInterface = Windows.__uuidof<TerraFX.Interop.Windows.IPersist>();
        ComObject.RegisterCcwFactory<CPersistStreamCcw, IPersistStream>(iid, iidBaseInterface);
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CPersistStreamCcw>();

    /// <summary>
    /// Built once and shared by all instances; Initialize only copies these pointers in.
    /// </summary>
    private static readonly TerraFX.Interop.Windows.IPersistStream.Vtbl<CPersistStreamCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CPersistStreamCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// Byte distance from the start of the struct to vtblInternalIUnknown, used to recover the
    /// struct from an inner IUnknown pointer.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        // Only field addresses of this stack local are taken, so it need not be initialized.
        Unsafe.SkipInit<CPersistStreamCcw>(out var tag);
        
        return (byte*)&tag.generatedFields.vtblInternalIUnknown - (byte*)&tag;
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CPersistStreamCcw* GetThisFromInternalIUnknownThis(CPersistStreamCcw* pInternalIUnknownThis)
    {
        // Example: an inner pointer at 0x2010 with an offset of 8 yields the struct at 0x2008.
        return (CPersistStreamCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Sets up the instance before native use. Because refCount is left at 0, the first reference
    /// must be added after this returns S_OK.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IPersistStream @object, bool disposeObject)
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // Without an aggregating outer object, public IUnknown calls loop back to the internal
        // IUnknown, giving one shared count.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
        }

        try
        {
            // On failure the handle stays unset, and the error goes back as an HRESULT.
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

        // Disposes only if ownership was given in Initialize. This must happen before the handle
        // is returned, because GetObject reads through it.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                // Release has no HRESULT to carry a dispose failure, so the failure is rethrown as
                // FailFastException.
                throw new FailFastException(e);
            }
        }
        
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);

        generatedFields.pUnkOuter = null;

        // The last step; no field may be read after it.
        ComObject.FreeComObject<CPersistStreamCcw>(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CPersistStreamCcw* GetThis()
    {
        return (CPersistStreamCcw*)Unsafe.AsPointer(in this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPersistStream GetObject()
    {
        return this.generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        // When aggregated, QueryInterface and lifetime belong to the outer object, so the public
        // IUnknown only forwards.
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
    /// Native entry points reached through the vtables; pThis equals the struct address because
    /// vtbl is the first field.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CPersistStreamCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CPersistStreamCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CPersistStreamCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetClassID(CPersistStreamCcw* pThis, Guid* arg1)
    {
        return (int)pThis->GetClassID(arg1);
    }

    /// <summary>
    /// The HRESULT returned by each instance method is cast to int to match the native return type.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int IsDirty(CPersistStreamCcw* pThis)
    {
        return (int)pThis->IsDirty();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Load(CPersistStreamCcw* pThis, IStream* arg1)
    {
        return (int)pThis->Load(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int Save(CPersistStreamCcw* pThis, IStream* arg1, BOOL arg2)
    {
        return (int)pThis->Save(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int GetSizeMax(CPersistStreamCcw* pThis, ULARGE_INTEGER* arg1)
    {
        return (int)pThis->GetSizeMax(arg1);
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

        // Only the release that reaches 0 runs FinalRelease.
        if (result == 0)
        {
            this.FinalRelease();
        }
        
        return (uint)result;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CPersistStreamCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CPersistStreamCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CPersistStreamCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
