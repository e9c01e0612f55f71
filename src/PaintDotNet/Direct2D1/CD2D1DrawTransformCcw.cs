/*
 * Exposes a managed IDrawTransform to Direct2D as a native ID2D1DrawTransform object. Native
 * callers reach the object through two vtable pointers. The main table's unmanaged entry points
 * forward to instance methods, and from there to shared CD2D1TransformCcw helpers or to the
 * managed object. A separate IUnknown table tracks the object's own lifetime. QueryInterface,
 * AddRef and Release on the main table all go through pUnkOuter, so an aggregating outer object,
 * when present, controls identity and lifetime. Initialize must run first; when the internal count
 * drops to zero, FinalRelease optionally disposes the managed object, returns its handle and frees
 * the wrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1DrawTransform, IDrawTransform>]
internal unsafe partial struct CD2D1DrawTransformCcw
    : ID2D1DrawTransform.Interface,
      INativeGuid,
      IComCallableWrapper<IDrawTransform>
{
    /// <summary>
    /// Built once and shared by every instance; Initialize copies this pointer into each wrapper's
    /// vtbl field.
    /// </summary>
    private static readonly ID2D1DrawTransform.Vtbl<CD2D1DrawTransformCcw>* vtblStatic = CreateVtbl();

    private static readonly IUnknown.Vtbl<CD2D1DrawTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Computed once so the internal IUnknown entry points can turn the pointer they receive back
    /// into the wrapper's own address.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// Runs when the module loads, so the factory is registered before any wrapper for an
    /// IDrawTransform is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid iid = __uuidof<ID2D1DrawTransform>();
        // ID2D1DrawTransform derives from ID2D1Transform, which derives from ID2D1TransformNode,
        // so requests for either base interface are served by this same wrapper.
        ReadOnlySpan<Guid> otherIIDs = [__uuidof<ID2D1Transform>(), __uuidof<ID2D1TransformNode>()];
        ComObject.RegisterCcwFactory<CD2D1DrawTransformCcw, IDrawTransform>(iid, otherIIDs);
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1DrawTransformCcw>();

    /// <summary>
    /// Per-instance state: the two vtable pointers, the controlling IUnknown, the handle keeping
    /// the managed object alive, and the internal reference count.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1DrawTransform.Vtbl<CD2D1DrawTransformCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1DrawTransformCcw>* vtblInternalIUnknown;

        /// <summary>
        /// Either the aggregating outer object or this wrapper's own internal IUnknown; every
        /// public IUnknown call is routed through it.
        /// </summary>
        public IUnknown* pUnkOuter;

        public GCHandleT<IDrawTransform> objectHandle;
        /// <summary>
        /// Set from Initialize; when true, FinalRelease disposes the managed object before freeing
        /// the wrapper.
        /// </summary>
        public bool disposeObject;
        public int refCount;
    }
    private GeneratedFields generatedFields;

    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1DrawTransformCcw tmp = default;
        // Byte distance from the start of the struct to the internal vtable field, taken on a
        // default instance because the layout is the same for every instance.
        return ((nint)(void*)&tmp.generatedFields.vtblInternalIUnknown - (nint)(void*)&tmp) / 1;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1DrawTransformCcw* GetThisFromInternalIUnknownThis(CD2D1DrawTransformCcw* pInternalIUnknownThis)
    {
        // A pointer to the internal vtable field is converted back into a pointer to the wrapper;
        // for example, with an offset of 8, an incoming 0x1008 becomes 0x1008 - 8 = 0x1000.
        return (CD2D1DrawTransformCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Returns a failing HRESULT, with the exception recorded in ExceptionTunnel, if the managed
    /// object cannot be held in a GC handle.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IDrawTransform @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;

        generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so a caller must AddRef before handing the pointer out; the
        // first Release back to zero triggers FinalRelease.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter is null)
        {
            // Without an outer object, the wrapper controls itself: public AddRef and Release
            // reach InternalAddRef and InternalRelease through this pointer.
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent<IDrawTransform>(@object);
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

        // A failure while disposing is turned into a FailFastException instead of being allowed to
        // leave the release path as an ordinary exception.
        if (generatedFields.disposeObject)
        {
            try
            {
                if (GetObject() is not null)
                {
                    GetObject().Dispose();
                }
            }
            catch (Exception e)
            {
                throw new FailFastException(e);
            }
        }

        // The object is disposed before the handle is returned, because GetObject reads its target
        // through that handle; FreeComObject comes last because it releases the struct that `this`
        // refers to.
        GCHandlePool.Shared.Return<IDrawTransform>(ref generatedFields.objectHandle);
        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject<CD2D1DrawTransformCcw>(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1DrawTransformCcw* GetThis()
    {
        return (CD2D1DrawTransformCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDrawTransform GetObject() => generatedFields.objectHandle.Target;

    // implements ID2D1DrawTransform.QueryInterface
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
    // implements ID2D1DrawTransform.AddRef
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => generatedFields.pUnkOuter->AddRef();
    // implements ID2D1DrawTransform.Release
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => generatedFields.pUnkOuter->Release();

    /// <summary>
    /// Native entry points placed in the vtable; Direct2D passes the wrapper's address as pThis,
    /// and each HRESULT is returned as its raw int value.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int QueryInterface(CD2D1DrawTransformCcw* pThis, Guid* arg1, void** arg2) => pThis->QueryInterface(arg1, arg2).Value;
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint AddRef(CD2D1DrawTransformCcw* pThis) => pThis->AddRef();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint Release(CD2D1DrawTransformCcw* pThis) => pThis->Release();

    // implements ID2D1DrawTransform.GetInputCount
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint GetInputCount()
    {
        // Rectangle mapping and input count are shared with the plain transform wrapper and
        // reached through its generic helpers.
        return CD2D1TransformCcw.GetInputCountImpl<CD2D1DrawTransformCcw>(ref this);
    }

    // implements ID2D1DrawTransform.MapOutputRectToInputRects
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT MapOutputRectToInputRects(RECT* pOutputRect, RECT* pInputRects, uint inputRectsCount)
    {
        return CD2D1TransformCcw.MapOutputRectToInputRectsImpl<CD2D1DrawTransformCcw>(ref this, pOutputRect, pInputRects, inputRectsCount);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint GetInputCount(CD2D1DrawTransformCcw* pThis) => pThis->GetInputCount();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int MapOutputRectToInputRects(CD2D1DrawTransformCcw* pThis, RECT* arg1, RECT* arg2, uint arg3) => pThis->MapOutputRectToInputRects(arg1, arg2, arg3).Value;

    // implements ID2D1DrawTransform.MapInputRectsToOutputRect
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT MapInputRectsToOutputRect(RECT* pInputRCs, RECT* pInputOpaqueSubRCs, uint inputRCCount, RECT* pOutputRC, RECT* pOutputOpaqueSubRC)
    {
        return CD2D1TransformCcw.MapInputRectsToOutputRectImpl<CD2D1DrawTransformCcw>(ref this, pInputRCs, pInputOpaqueSubRCs, inputRCCount, pOutputRC, pOutputOpaqueSubRC);
    }

    // implements ID2D1DrawTransform.MapInvalidRect
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT MapInvalidRect(uint inputIndex, RECT invalidInputRect, RECT* pInvalidOutputRect)
    {
        return CD2D1TransformCcw.MapInvalidRectImpl<CD2D1DrawTransformCcw>(ref this, inputIndex, invalidInputRect, pInvalidOutputRect);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int MapInputRectsToOutputRect(CD2D1DrawTransformCcw* pThis, RECT* arg1, RECT* arg2, uint arg3, RECT* arg4, RECT* arg5) => pThis->MapInputRectsToOutputRect(arg1, arg2, arg3, arg4, arg5).Value;
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int MapInvalidRect(CD2D1DrawTransformCcw* pThis, uint arg1, RECT arg2, RECT* arg3) => pThis->MapInvalidRect(arg1, arg2, arg3).Value;

    // implements ID2D1DrawTransform.SetDrawInfo
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT SetDrawInfo(ID2D1DrawInfo* pDrawInfo)
    {
        // Any exception, including a null pDrawInfo, is recorded in ExceptionTunnel and reported
        // to Direct2D as its HRESULT instead of crossing the native boundary.
        try
        {
            Validate.IsNotNull(pDrawInfo);

            IDrawTransform ccwObject = GetObject();
            using IDrawInfo drawInfo = ComObjectRef.CreateRef<IDrawInfo>(pDrawInfo).NotNull();
            
            // Checks that the draw info and the managed transform belong to the same factory
            // before the object is allowed to use it.
            D2D1ThreadUnsafeObject.EnsureBoundToStapledFactory(drawInfo, ccwObject);

            GetObject().SetDrawInfo(drawInfo);
            return S.S_OK;
        }
        catch (Exception e)
        {
            ExceptionTunnel.SetException(e);
            return e.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int SetDrawInfo(CD2D1DrawTransformCcw* pThis, ID2D1DrawInfo* arg1) => pThis->SetDrawInfo(arg1).Value;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Decrementing and testing the returned value as one atomic step ensures that only a
        // single thread sees zero and runs FinalRelease. For example, a count of 1 becomes 0 and
        // frees the wrapper.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }

        return unchecked((uint)refCount);
    }

    /// <summary>
    /// Entry points for the internal IUnknown table; each call first shifts its pointer back to the
    /// wrapper's start by the stored offset.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static int InternalQueryInterface(CD2D1DrawTransformCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalAddRef(CD2D1DrawTransformCcw* pInternalIUnknownThis) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static uint InternalRelease(CD2D1DrawTransformCcw* pInternalIUnknownThis) =>
        GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
}
