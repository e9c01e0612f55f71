/*
 * Builds the native COM object behind the IUIAnimationInterpolator wrapper: a struct whose first
 * field is a vtable pointer, plus a second vtable for an internal IUnknown that does the reference
 * counting. Initialize stores both vtables, records the controlling outer IUnknown (or the
 * internal one when not aggregated) and holds the managed interpolator through a pooled GC handle.
 * Public QueryInterface, AddRef and Release forward to that outer IUnknown. The internal IUnknown
 * thunks recover the struct from their offset pointer and count references; at zero, FinalRelease
 * disposes the object if asked, returns the handle and passes the struct to
 * ComObject.FreeComObject.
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

[ComCallableWrapperImpl<IUIAnimationInterpolator, IAnimationInterpolator>]
internal unsafe partial struct CUIAnimationInterpolatorCcw
{
    private GeneratedFields generatedFields;

    /// <summary>
    /// Runs when the module loads, so the factory for IID_IUIAnimationInterpolator is registered
    /// with ComObject before this type is used to wrap an IAnimationInterpolator.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        ComObject
            .RegisterCcwFactory<CUIAnimationInterpolatorCcw, IAnimationInterpolator>(
                IID.IID_IUIAnimationInterpolator);
    }

    private static readonly IUIAnimationInterpolator.Vtbl<CUIAnimationInterpolatorCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CUIAnimationInterpolatorCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    static Guid* INativeGuid.NativeGuid
        => NativeGuidHelper.GetIIDPointer<CUIAnimationInterpolatorCcw>();

    /// <summary>
    /// Byte distance from the struct's start to vtblInternalIUnknown, computed once; for example,
    /// if that field directly follows an 8-byte vtbl pointer, it is 8.
    /// </summary>
    private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    [SkipLocalsInit]
    private static nint GetOffsetOfVtblInternalIUnknown()
    {
        Unsafe.SkipInit(out CUIAnimationInterpolatorCcw thisValue);
        nint offsetBytes = (nint)(&thisValue.generatedFields.vtblInternalIUnknown) - (nint)(&thisValue);
        return offsetBytes;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CUIAnimationInterpolatorCcw* GetThisFromInternalIUnknownThis(CUIAnimationInterpolatorCcw* pInternalIUnknownThis)
    {
        // Callers of the internal IUnknown pass the address of vtblInternalIUnknown, not of the
        // struct; subtracting the offset gives the struct start, so with an offset of 8 a pointer
        // 8 bytes in maps back to byte 0.
        return (CUIAnimationInterpolatorCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    public HRESULT Initialize(IUnknown* pUnkOuter, IAnimationInterpolator @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero; the first InternalAddRef makes it 1, and the matching
        // InternalRelease bringing it back to 0 triggers FinalRelease.
        generatedFields.refCount = default;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter == null)
        {
            // Without an outer object, GetInternalIUnknown supplies the target, and the public
            // IUnknown methods forward to it instead.
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // The GC handle keeps the managed interpolator reachable while only native code refers
            // to the wrapper; if renting throws, the failure is returned as an HRESULT.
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

        // Disposal runs before the handle is returned because GetObject reads the object through
        // that handle.
        if (generatedFields.disposeObject)
        {
            try
            {
                (this.GetObject() as IDisposable)?.Dispose();
            }
            catch (Exception e)
            {
                // Release returns a count, not an HRESULT, so a failing Dispose cannot be reported
                // to the native caller and is escalated instead.
                throw new FailFastException(e);
            }
        }

        Runtime.GCHandlePool.Shared.Return(ref generatedFields.objectHandle);

        generatedFields.pUnkOuter = null;

        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CUIAnimationInterpolatorCcw* GetThis()
    {
        fixed (CUIAnimationInterpolatorCcw* pThis = &this)
        {
            return pThis;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnimationInterpolator GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// IUnknown calls go through pUnkOuter so that an aggregating object, when present, answers
    /// interface queries and holds the real count.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    /// <summary>
    /// These static thunks fill the vtable slots; native code passes the interface pointer, which
    /// is the struct's own address, as pThis.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int QueryInterface(CUIAnimationInterpolatorCcw* pThis, Guid* arg1, void** arg2) => pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static uint AddRef(CUIAnimationInterpolatorCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static uint Release(CUIAnimationInterpolatorCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int SetInitialValueAndVelocity(CUIAnimationInterpolatorCcw* pThis, double arg1, double arg2) => pThis->SetInitialValueAndVelocity(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int SetDuration(CUIAnimationInterpolatorCcw* pThis, double arg1) => pThis->SetDuration(arg1);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int GetDuration(CUIAnimationInterpolatorCcw* pThis, double* arg1) => pThis->GetDuration(arg1);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int GetFinalValue(CUIAnimationInterpolatorCcw* pThis, double* arg1) => pThis->GetFinalValue(arg1);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int InterpolateValue(CUIAnimationInterpolatorCcw* pThis, double arg1, double* arg2) => pThis->InterpolateValue(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int InterpolateVelocity(CUIAnimationInterpolatorCcw* pThis, double arg1, double* arg2) => pThis->InterpolateVelocity(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static int GetDependencies(CUIAnimationInterpolatorCcw* pThis, UI_ANIMATION_DEPENDENCIES* arg1, UI_ANIMATION_DEPENDENCIES* arg2, UI_ANIMATION_DEPENDENCIES* arg3) => pThis->GetDependencies(arg1, arg2, arg3);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Interlocked keeps the count exact when references are released on several threads; only
        // the call that takes it to exactly 0 runs FinalRelease.
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (newRefCount == 0)
        {
            this.FinalRelease();
        }

        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CUIAnimationInterpolatorCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CUIAnimationInterpolatorCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CUIAnimationInterpolatorCcw* pInternalIUnknownThis)
        => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    private struct GeneratedFields
    {
        /// <summary>
        /// First in the struct so that a pointer to the wrapper is a valid COM interface pointer
        /// whose first word is its vtable.
        /// </summary>
        public IUIAnimationInterpolator.Vtbl<CUIAnimationInterpolatorCcw>* vtbl;
        public IUnknown.Vtbl<CUIAnimationInterpolatorCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        public Runtime.GCHandleT<IAnimationInterpolator> objectHandle;
        public bool disposeObject;
        public int refCount;
    }
}
