/*
 * Wraps a managed IAnimationManagerEventHandler as a native IUIAnimationManagerEventHandler, so
 * Windows Animation can report manager status changes to managed code. The struct uses the same
 * layout and lifetime scheme as the interpolator wrapper: a vtable pointer first, an internal
 * IUnknown vtable for counting, a forwarded outer IUnknown and a pooled GC handle to the managed
 * handler. OnManagerStatusChanged casts both status values and calls the handler, turning
 * exceptions into HRESULTs. When the internal count drops to zero, FinalRelease disposes the
 * handler if requested, returns the handle and passes the struct to ComObject.FreeComObject.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using IUnknown = TerraFX.Interop.Windows.IUnknown;

namespace PaintDotNet.Animation;

[ComCallableWrapperImpl<IUIAnimationManagerEventHandler, IAnimationManagerEventHandler>]
internal unsafe partial struct CUIAnimationManagerEventHandlerCcw
    : IUIAnimationManagerEventHandler.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IAnimationManagerEventHandler>,
      IComGetObject<IAnimationManagerEventHandler>
{
    private GeneratedFields generatedFields;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT OnManagerStatusChanged(UI_ANIMATION_MANAGER_STATUS newStatus, UI_ANIMATION_MANAGER_STATUS previousStatus)
    {
        // An exception from the handler is stored in ExceptionTunnel and only its HResult goes
        // back to the native caller, because it must not escape into native code.
        try
        {
            // Both values are cast straight across, so AnimationManagerStatus must use the same
            // numeric values as UI_ANIMATION_MANAGER_STATUS.
            GetObject().OnManagerStatusChanged((AnimationManagerStatus)newStatus, (AnimationManagerStatus)previousStatus);
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    /// <summary>
    /// Registration at module load associates IID_IUIAnimationManagerEventHandler with this wrapper
    /// in ComObject before the type is used.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject
            .RegisterCcwFactory<CUIAnimationManagerEventHandlerCcw, IAnimationManagerEventHandler>(
                IID.IID_IUIAnimationManagerEventHandler);
    }

    private static readonly IUIAnimationManagerEventHandler.Vtbl<CUIAnimationManagerEventHandlerCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CUIAnimationManagerEventHandlerCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    static Guid* INativeGuid.NativeGuid
        => NativeGuidHelper.GetIIDPointer<CUIAnimationManagerEventHandlerCcw>();

    /// <summary>
    /// Offset of vtblInternalIUnknown inside the struct, used to turn a pointer at that field back
    /// into a pointer to the whole struct.
    /// </summary>
    private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    [SkipLocalsInit]
    private static nint GetOffsetOfVtblInternalIUnknown()
    {
        Unsafe.SkipInit(out CUIAnimationManagerEventHandlerCcw thisValue);
        nint offsetBytes = (nint)(&thisValue.generatedFields.vtblInternalIUnknown) - (nint)(&thisValue);
        return offsetBytes;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CUIAnimationManagerEventHandlerCcw* GetThisFromInternalIUnknownThis(CUIAnimationManagerEventHandlerCcw* pInternalIUnknownThis)
    {
        // For example, if the internal vtable pointer sits 8 bytes after the start, a
        // pInternalIUnknownThis 8 bytes into the struct becomes the struct's first byte.
        return (CUIAnimationManagerEventHandlerCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    public HRESULT Initialize(IUnknown* pUnkOuter, IAnimationManagerEventHandler @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = default;
        generatedFields.disposeObject = disposeObject;

        // A null outer means no aggregation; GetInternalIUnknown then fills pUnkOuter, so the
        // public QueryInterface, AddRef and Release still have a target.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // If renting the handle throws, Initialize reports the HRESULT with the count still at
            // zero.
            generatedFields.objectHandle = Runtime.GCHandlePool.Shared.Rent(@object);
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }

        return S.S_OK;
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

        // The handler is disposed only when disposeObject was passed to Initialize, and this
        // happens while the handle is still valid, since GetObject reads through it.
        if (generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                // A failed Dispose cannot travel through Release's count return value, so it is
                // wrapped in a FailFastException.
                throw new FailFastException(e);
            }
        }

        Runtime.GCHandlePool.Shared.Return(ref generatedFields.objectHandle);

        generatedFields.pUnkOuter = null;

        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CUIAnimationManagerEventHandlerCcw* GetThis()
    {
        fixed (CUIAnimationManagerEventHandlerCcw* pThis = &this)
        {
            return pThis;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationManagerEventHandler GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// Forwarding to pUnkOuter keeps one identity and one count whether or not the wrapper is
    /// aggregated.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    /// <summary>
    /// Vtable slot thunks: pThis is the interface pointer native code called through, which is the
    /// address of this struct.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int QueryInterface(CUIAnimationManagerEventHandlerCcw* pThis, Guid* arg1, void** arg2) => pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static uint AddRef(CUIAnimationManagerEventHandlerCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static uint Release(CUIAnimationManagerEventHandlerCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int OnManagerStatusChanged(CUIAnimationManagerEventHandlerCcw* pThis, UI_ANIMATION_MANAGER_STATUS arg1, UI_ANIMATION_MANAGER_STATUS arg2) => pThis->OnManagerStatusChanged(arg1, arg2);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Atomic, so when two threads release the last two references, exactly one of them sees 0
        // and runs FinalRelease.
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (newRefCount == 0)
        {
            this.FinalRelease();
        }

        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CUIAnimationManagerEventHandlerCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CUIAnimationManagerEventHandlerCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CUIAnimationManagerEventHandlerCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    private struct GeneratedFields
    {
        /// <summary>
        /// Must stay the first field: COM reads the vtable from the first pointer-sized word of the
        /// object.
        /// </summary>
        public IUIAnimationManagerEventHandler.Vtbl<CUIAnimationManagerEventHandlerCcw>* vtbl;
        public IUnknown.Vtbl<CUIAnimationManagerEventHandlerCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public Runtime.GCHandleT<IAnimationManagerEventHandler> objectHandle;
        public bool disposeObject;
        public int refCount;
    }
}
