/*
 * Presents a managed ISourceTransform to native Direct2D code as a COM ID2D1SourceTransform.
 * Native calls enter through static UnmanagedCallersOnly thunks in the vtable, which forward to
 * instance methods. The input-count and rectangle-mapping members reuse helpers in
 * CD2D1TransformCcw, while SetRenderInfo wraps the native render info and hands it to the managed
 * object. Public IUnknown calls go to pUnkOuter, either an aggregating outer object or this
 * struct's own internal IUnknown, whose count makes FinalRelease dispose the object, return its GC
 * handle and free the memory. Failures reach native callers as HRESULTs, with the exception kept
 * by ExceptionTunnel.
 */
#nullable enable

using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;


[ComCallableWrapperImpl<ID2D1SourceTransform, ISourceTransform>]
internal unsafe partial struct CD2D1SourceTransformCcw
  : ID2D1SourceTransform.Interface,
    INativeGuid,
    IComCallableWrapper<ISourceTransform>,
    IComGetObject<ISourceTransform>
{
  /// <summary>
  /// Native code uses a pointer to this struct as its interface pointer, so the vtbl field must sit
  /// at that address for the thunks to receive the struct as pThis.
  /// </summary>
  private GeneratedFields generatedFields;

  private struct GeneratedFields
  {
    public ID2D1SourceTransform.Vtbl<CD2D1SourceTransformCcw>* vtbl;
    /// <summary>
    /// A second vtable pointer whose address acts as a separate IUnknown; its thunks recover the
    /// struct by subtracting offsetof_vtblInternalIUnknown.
    /// </summary>
    public IUnknown.Vtbl<CD2D1SourceTransformCcw>* vtblInternalIUnknown;
    /// <summary>
    /// Receives every public QueryInterface, AddRef and Release; it is set to the internal IUnknown
    /// when no outer object is given.
    /// </summary>
    public IUnknown* pUnkOuter;
    /// <summary>
    /// Keeps the managed transform reachable from unmanaged memory between Initialize and
    /// FinalRelease.
    /// </summary>
    public GCHandleT<ISourceTransform> objectHandle;
    public bool disposeObject;
    /// <summary>
    /// Counts only references taken through the internal IUnknown, starting at 0 after Initialize.
    /// </summary>
    public int refCount;
  }

  /// <summary>
  /// The helpers take the struct by ref, so the ID2D1Transform and node logic is shared with other
  /// transform wrappers.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint GetInputCount() => CD2D1TransformCcw.GetInputCountImpl(
    ref this);
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public HRESULT MapInputRectsToOutputRect(
    RECT* pInputRCs,
    RECT* pInputOpaqueSubRCs,
    uint inputRCCount,
    RECT* pOutputRC,
    RECT* pOutputOpaqueSubRC) => CD2D1TransformCcw.MapInputRectsToOutputRectImpl(
    ref this,
    pInputRCs,
    pInputOpaqueSubRCs,
    inputRCCount,
    pOutputRC,
    pOutputOpaqueSubRC);
  /// <summary>
  /// The invalid input rectangle arrives by value, while the mapped output is written through the
  /// pointer.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public HRESULT MapInvalidRect(
    uint inputIndex,
    RECT pInvalidInputRC,
    RECT* pInvalidOutputRC) => CD2D1TransformCcw.MapInvalidRectImpl(
    ref this,
    inputIndex,
    pInvalidInputRC,
    pInvalidOutputRC);
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public HRESULT MapOutputRectToInputRects(
    RECT* pOutputRC,
    RECT* pInputRCs,
    uint inputRCsCount) => CD2D1TransformCcw.MapOutputRectToInputRectsImpl(
    ref this,
    pOutputRC,
    pInputRCs,
    inputRCsCount);
  /// <summary>
  /// A null pRenderInfo throws inside the try, and the caller receives that exception's HResult
  /// instead of S_OK.
  /// </summary>
  public HRESULT SetRenderInfo(ID2D1RenderInfo* pRenderInfo)
  {
    try
    {
      Validate.IsNotNull(pRenderInfo);

      var @object = GetObject();

      // The native pointer is wrapped in a managed reference that the using declaration disposes
      // when the method exits, on success or failure; NotNull throws if no wrapper was produced.
      using var renderInfo = ComObjectRef.CreateRef<IRenderInfo>(pRenderInfo).NotNull();
      // This check runs before the managed object ever sees the render info; anything it throws
      // becomes the returned HRESULT.
      D2D1ThreadUnsafeObject.EnsureBoundToStapledFactory(
        renderInfo,
        @object);

      @object.SetRenderInfo(
        renderInfo);
      return HRESULT.S_OK;
    }
    catch (Exception ex)
    {
      ExceptionTunnel.SetException(ex);
      return (HRESULT)ex.HResult;
    }

  }

  /// <summary>
  /// Runs when the module loads and registers the factory under the ID2D1SourceTransform IID along
  /// with the ID2D1Transform and ID2D1TransformNode IIDs it also answers for.
  /// </summary>
  [ModuleInitializer]
  internal static void Register()
  {
    Guid iid = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1SourceTransform>();
    ReadOnlySpan<Guid> implementedInterfaces =
      [
        TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Transform>(),
        TerraFX.Interop.Windows.Windows.__uuidof<ID2D1TransformNode>(),
      ];

    ComObject.RegisterCcwFactory<CD2D1SourceTransformCcw, ISourceTransform>(
      iid,
      implementedInterfaces);
  }
  static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SourceTransformCcw>();

  /// <summary>
  /// One vtable shared by every instance and built once during type initialization.
  /// </summary>
  private static readonly ID2D1SourceTransform.Vtbl<CD2D1SourceTransformCcw>* vtblStatic = CreateVtbl();

  /// <summary>
  /// Measures the byte distance from the struct's start to the second vtable field; SkipInit avoids
  /// zeroing the local because only addresses are used.
  /// </summary>
  [SkipLocalsInit]
  private static long GetOffsetOfVtblInternalIUnknown()
  {
    CD2D1SourceTransformCcw ccw;
    Unsafe.SkipInit(out ccw);

    return (byte*)&ccw.generatedFields.vtblInternalIUnknown - (byte*)&ccw;
  }
  private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
  private static readonly IUnknown.Vtbl<CD2D1SourceTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static CD2D1SourceTransformCcw* GetThisFromInternalIUnknownThis(CD2D1SourceTransformCcw* pInternalIUnknownThis)
  {
    // For example, with an offset of 8, an internal IUnknown pointer of 0x2008 maps back to the
    // struct at 0x2000.
    return (CD2D1SourceTransformCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
  }

  /// <summary>
  /// This must run before any native call, since it installs both vtables. The count starts at 0,
  /// so the first pointer handed out needs an AddRef. Without an outer object, public IUnknown
  /// calls route to the internal IUnknown, so a single count controls the lifetime.
  /// </summary>
  public HRESULT Initialize(IUnknown* pUnkOuter, ISourceTransform @object, bool disposeObject)
  {
    // Static vtbl
    generatedFields.vtbl = vtblStatic;
    generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;

    generatedFields.pUnkOuter = pUnkOuter;
    generatedFields.refCount = 0;
    generatedFields.disposeObject = disposeObject;

    // If there's no outer, just become our own owner.
    if (pUnkOuter == null)
    {
      generatedFields.pUnkOuter = GetInternalIUnknown();
    }

    try
    {
      // If renting throws, the exception's HResult is returned, while the fields above remain set.
      generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object);
    }
    catch (Exception e)
    {
      ExceptionTunnel.SetException(e);
      return (HRESULT)e.HResult;
    }

    return HRESULT.S_OK;
  }

  // Internal implementation

  private void FinalRelease()
  {
    try
    {
    }
    catch (Exception e)
    {
      throw new FailFastException(e);
    }

    // Release the ref to the managed instance
    if (generatedFields.disposeObject)
    {
      // Dispose happens only when disposeObject was requested, and before the handle is returned,
      // since GetObject reads through it; any exception is rethrown as FailFastException.
      try
      {
        (GetObject() as IDisposable)?.Dispose();
      }
      catch (Exception e)
      {
        throw new FailFastException(e);
      }
    }

    // The handle is returned after disposal and before FreeComObject releases this struct's
    // memory.
    GCHandlePool.Shared.Return(ref generatedFields.objectHandle);
    generatedFields.pUnkOuter = null;

    // Block the call to IUnknown::Release on the object wrapper.
    ComObject.FreeComObject(ref this);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private CD2D1SourceTransformCcw* GetThis()
  {
    fixed (CD2D1SourceTransformCcw* pThis = &this)
    {
      return pThis;
    }
  }

  /// <summary>
  /// Valid only while the handle is rented, from a successful Initialize until FinalRelease.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public ISourceTransform GetObject()
  {
    return generatedFields.objectHandle.Target ;
  }
  /// <summary>
  /// Under aggregation the outer object decides identity and lifetime, because these calls go
  /// straight to it.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public HRESULT QueryInterface(Guid* riid, void** ppvObject)
  {
    return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
  }
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint AddRef()
  {
    return generatedFields.pUnkOuter->AddRef();
  }
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint Release()
  {
    return generatedFields.pUnkOuter->Release();
  }

  /// <summary>
  /// Entries of the primary vtable; pThis is the interface pointer native code called through,
  /// which is also the struct's address.
  /// </summary>
  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int QueryInterface(CD2D1SourceTransformCcw* pThis, Guid* arg1, void** arg2)
  {
    return (int)pThis->QueryInterface(arg1, arg2);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint AddRef(CD2D1SourceTransformCcw* pThis)
  {
    return pThis->AddRef();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint Release(CD2D1SourceTransformCcw* pThis)
  {
    return pThis->Release();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint GetInputCount(CD2D1SourceTransformCcw* pThis)
  {
    return pThis->GetInputCount();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int MapOutputRectToInputRects(CD2D1SourceTransformCcw* pThis, RECT* arg1, RECT* arg2, uint arg3)
  {
    return (int)pThis->MapOutputRectToInputRects(arg1, arg2, arg3);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int MapInputRectsToOutputRect(CD2D1SourceTransformCcw* pThis, RECT* arg1, RECT* arg2, uint arg3, RECT* arg4, RECT* arg5)
  {
    return (int)pThis->MapInputRectsToOutputRect(arg1, arg2, arg3, arg4, arg5);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int MapInvalidRect(CD2D1SourceTransformCcw* pThis, uint arg1, RECT arg2, RECT* arg3)
  {
    return (int)pThis->MapInvalidRect(arg1, arg2, arg3);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int SetRenderInfo(CD2D1SourceTransformCcw* pThis, ID2D1RenderInfo* arg1)
  {
    return (int)pThis->SetRenderInfo(arg1);
  }

  /// <summary>
  /// Passes the target bitmap, the output rectangle and the target offset straight through, and
  /// returns the result as a raw HRESULT integer.
  /// </summary>
  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int Draw(CD2D1SourceTransformCcw* pThis, ID2D1Bitmap1* arg1, RECT* arg2, D2D_POINT_2U arg3)
  {
    return (int)pThis->Draw(arg1, arg2, arg3);
  }


  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint InternalAddRef()
  {
    // Interlocked keeps the count correct under concurrent AddRef calls from native threads.
    return (uint)Interlocked.Increment(ref generatedFields.refCount);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint InternalRelease()
  {
    // The thread whose decrement reaches 0 runs FinalRelease, which frees the struct; the return
    // uses the local value, so it never reads freed memory.
    int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
    if (newRefCount == 0)
    {
      FinalRelease();
    }

    return (uint)newRefCount;
  }

  /// <summary>
  /// These thunks receive the address of vtblInternalIUnknown, not of the struct, so they convert
  /// it back before calling the instance method.
  /// </summary>
  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int InternalQueryInterface(
    CD2D1SourceTransformCcw* pInternalIUnknownThis,
    Guid* riid,
    void** ppvObject)
  {
    return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint InternalAddRef(CD2D1SourceTransformCcw* pInternalIUnknownThis)
  {
    return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint InternalRelease(CD2D1SourceTransformCcw* pInternalIUnknownThis)
  {
    return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
  }

}
