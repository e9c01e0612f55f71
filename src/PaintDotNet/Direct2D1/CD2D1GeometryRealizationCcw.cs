/*
 * Exposes a managed IGeometryRealization to native Direct2D code as an ID2D1GeometryRealization
 * COM object. Native callers reach the struct through one of two vtable pointers at its start. The
 * main table's IUnknown methods forward to pUnkOuter. The internal IUnknown table does the real
 * reference counting. Initialize must run first; when no outer object is given, pUnkOuter points
 * back at the internal IUnknown, so AddRef and Release on the main table end up in InternalAddRef
 * and InternalRelease. When the count drops to zero, FinalRelease disposes the wrapped object if
 * asked, returns its GC handle and frees the struct's memory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
namespace PaintDotNet.Direct2D1;
[global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<global::TerraFX.Interop.DirectX.ID2D1GeometryRealization, global::PaintDotNet.Direct2D1.IGeometryRealization>]
[StructLayout(LayoutKind.Sequential)]
internal unsafe partial struct CD2D1GeometryRealizationCcw : global::TerraFX.Interop.DirectX.ID2D1GeometryRealization.Interface, global::TerraFX.Interop.DirectX.ID2D1Resource.Interface, global::TerraFX.Interop.Windows.IUnknown.Interface, global::TerraFX.Interop.INativeGuid, PaintDotNet.Interop.IComCallableWrapper<IGeometryRealization>, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Direct2D1.IGeometryRealization>
{
    /// <summary>
    /// All per-instance state lives in this one field, so its sequential layout fixes where each
    /// vtable pointer sits relative to the struct's address.
    /// </summary>
    private GeneratedFields generatedFields;
    /// <summary>
    /// Native ID2D1Resource::GetFactory; the shared CD2D1ResourceCcw helper does the work, given
    /// this struct by reference and the native out pointer.
    /// </summary>
    public unsafe void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1GeometryRealizationCcw>(ref this, factory);
    }
    /// <summary>
    /// Runs as a module initializer, registering the factory under the ID2D1GeometryRealization
    /// IID; the ID2D1Resource IID is passed as an extra IID because this struct also implements
    /// that base interface.
    /// </summary>
    [global::System.Runtime.CompilerServices.ModuleInitializer]
    internal static unsafe void Register()
    {
        global::System.Guid id = (global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<global::TerraFX.Interop.DirectX.ID2D1GeometryRealization>();
        global::System.Guid resourceId = (global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<global::TerraFX.Interop.DirectX.ID2D1Resource>();
        global::PaintDotNet.Interop.ComObject.RegisterCcwFactory<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw, global::PaintDotNet.Direct2D1.IGeometryRealization>(id, new ReadOnlySpan<global::System.Guid>(in resourceId));
    }
    static unsafe global::System.Guid* global::TerraFX.Interop.INativeGuid.NativeGuid
    {
        get
        {
            // Supplies an IID pointer kept by NativeGuidHelper for this struct type, which is what
            // INativeGuid requires.
            return global::PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>();
        }
    }
    /// <summary>
    /// Measures the byte offset of vtblInternalIUnknown by taking addresses inside a zeroed local;
    /// with sequential layout it follows the first pointer field, so it is 8 in a 64-bit process
    /// and 4 in a 32-bit one.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1GeometryRealizationCcw cD2D1GeometryRealizationCcw = default(global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw);
        return (long)(void*)(byte*)(&cD2D1GeometryRealizationCcw.generatedFields.vtblInternalIUnknown) - (long)(void*)(byte*)(&cD2D1GeometryRealizationCcw);
    }
    /// <summary>
    /// Native calls through the internal IUnknown pass a pointer to the vtblInternalIUnknown field,
    /// not to the struct; subtracting the offset recovers the struct start. Example: with the
    /// struct at address 1000 on 64-bit, the caller passes 1008, and 1008 minus 8 gives 1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1GeometryRealizationCcw* GetThisFromInternalIUnknownThis(CD2D1GeometryRealizationCcw* pInternalIUnknownThis)
    {
        return (CD2D1GeometryRealizationCcw*)((nuint)pInternalIUnknownThis - (nuint)__offsetof_vtblInternalIUnknown);
    }
    /// <summary>
    /// Sets up freshly allocated wrapper memory; the count starts at 0, so the caller must AddRef
    /// before handing it out. Returns S_OK, or the HRESULT of an exception thrown while renting the
    /// GC handle, after recording that exception with ExceptionTunnel.
    /// </summary>
    public unsafe HRESULT Initialize(IUnknown* pUnkOuter, global::PaintDotNet.Direct2D1.IGeometryRealization @object, bool disposeObject)
    {
        generatedFields.vtbl = __vtblStatic;
        generatedFields.vtblInternalIUnknown = __vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        // Not aggregated: pUnkOuter points at this wrapper's own internal IUnknown, so the main
        // table's IUnknown calls reach the internal methods.
        if ((nint)pUnkOuter == 0)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            // A Normal handle keeps the managed object alive while native code holds the wrapper,
            // even if no managed reference remains.
            generatedFields.objectHandle = global::PaintDotNet.Runtime.GCHandlePool.Shared.Rent<global::PaintDotNet.Direct2D1.IGeometryRealization>(@object, GCHandleType.Normal);
        }
        catch (global::System.Exception exception)
        {
            global::PaintDotNet.Interop.ExceptionTunnel.SetException(exception);
            return (HRESULT)exception.HResult;
        }
        return S.S_OK;
    }
    /// <summary>
    /// Runs when InternalRelease takes the count to zero. A failure while disposing becomes
    /// FailFastException, ending the process instead of letting an exception cross into native
    /// code.
    /// </summary>
    private unsafe void FinalRelease()
    {
        try
        {
        }
        catch (global::System.Exception exception)
        {
            throw new FailFastException(exception);
        }
        // Only a wrapper created with disposeObject set disposes the managed object; otherwise the
        // object is left for its other holders once the handle goes.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((global::System.IDisposable)GetObject())?.Dispose();
            }
            catch (global::System.Exception exception3)
            {
                throw new FailFastException(exception3);
            }
        }
        // Returned after the dispose step because GetObject reads the object through this handle.
        global::PaintDotNet.Runtime.GCHandlePool.Shared.Return<global::PaintDotNet.Direct2D1.IGeometryRealization>(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        // Frees the memory this struct lives in, so it must be the last step; no field may be
        // touched after it.
        global::PaintDotNet.Interop.ComObject.FreeComObject<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CD2D1GeometryRealizationCcw* GetThis()
    {
        return (CD2D1GeometryRealizationCcw*)Unsafe.AsPointer(ref this);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::PaintDotNet.Direct2D1.IGeometryRealization GetObject()
    {
        return generatedFields.objectHandle.Target;
    }
    /// <summary>
    /// The main interface's IUnknown members delegate to pUnkOuter, which is either the aggregating
    /// outer object or this wrapper's internal IUnknown.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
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
    /// Static entry points for the main vtable; the interface pointer native code passes equals the
    /// struct address because vtbl is the first field, and each forwards to the instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int QueryInterface(CD2D1GeometryRealizationCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)(*pThis).QueryInterface(arg1, arg2);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint AddRef(CD2D1GeometryRealizationCcw* pThis)
    {
        return (*pThis).AddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint Release(CD2D1GeometryRealizationCcw* pThis)
    {
        return (*pThis).Release();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe void GetFactory(CD2D1GeometryRealizationCcw* pThis, ID2D1Factory** arg1)
    {
        (*pThis).GetFactory(arg1);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Returns the count after incrementing; Interlocked keeps concurrent AddRef and Release
        // calls from losing updates.
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Only the call that takes the count from 1 to 0 sees num == 0, so FinalRelease runs once.
        // Example: two holders release together; one gets 1 and returns, the other gets 0 and
        // frees.
        int num = Interlocked.Decrement(ref generatedFields.refCount);
        if (num == 0)
        {
            FinalRelease();
        }
        return (uint)num;
    }
    /// <summary>
    /// Internal IUnknown entry points first map the incoming field pointer back to the struct
    /// start.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe int InternalQueryInterface(CD2D1GeometryRealizationCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)(*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalAddRef(CD2D1GeometryRealizationCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static unsafe uint InternalRelease(CD2D1GeometryRealizationCcw* pInternalIUnknownThis)
    {
        return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
    }
    /// <summary>
    /// These vtables are shared by every instance; Initialize copies the pointers into each struct.
    /// </summary>
    private static readonly unsafe global::TerraFX.Interop.DirectX.ID2D1GeometryRealization.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>* __vtblStatic = CreateVtbl();
    private static readonly unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>* __vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once when the statics initialize and used by every GetThisFromInternalIUnknownThis
    /// call.
    /// </summary>
    private static readonly long __offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    [StructLayout(LayoutKind.Sequential)]
    private struct GeneratedFields
    {
        /// <summary>
        /// Must stay first: native callers treat the struct address as the interface pointer and
        /// read the vtable from offset 0.
        /// </summary>
        public unsafe global::TerraFX.Interop.DirectX.ID2D1GeometryRealization.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>* vtbl;
        /// <summary>
        /// Second pointer, the internal IUnknown identity; its offset is what
        /// GetOffsetOfVtblInternalIUnknown measures.
        /// </summary>
        public unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Direct2D1.CD2D1GeometryRealizationCcw>* vtblInternalIUnknown;
        public unsafe global::TerraFX.Interop.Windows.IUnknown* pUnkOuter;
        public global::PaintDotNet.Runtime.GCHandleT<global::PaintDotNet.Direct2D1.IGeometryRealization> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Starts at 0 in Initialize and changes only through Interlocked calls.
        /// </summary>
        public int refCount;
    }
}
