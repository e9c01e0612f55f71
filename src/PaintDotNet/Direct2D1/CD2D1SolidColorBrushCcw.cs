/*
 * Presents a managed ISolidColorBrush to native Direct2D code as a COM ID2D1SolidColorBrush.
 * Native calls land in the static UnmanagedCallersOnly thunks of the vtable, which forward to
 * instance methods. The brush and resource members reuse helpers in CD2D1BrushCcw and
 * CD2D1ResourceCcw, while the color members read and write the managed object through a GC handle.
 * Public IUnknown calls go to pUnkOuter, which is either an aggregating outer object or this
 * struct's own internal IUnknown; that internal count decides when FinalRelease disposes the
 * object, returns the handle and frees the memory. Exceptions are stored with ExceptionTunnel
 * instead of crossing the native boundary.
 */
#nullable enable

using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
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


[ComCallableWrapperImpl<ID2D1SolidColorBrush, ISolidColorBrush>]
internal unsafe partial struct CD2D1SolidColorBrushCcw
  : ID2D1SolidColorBrush.Interface,
    INativeGuid,
    IComCallableWrapper<ISolidColorBrush>,
    IComGetObject<ISolidColorBrush>
{
  /// <summary>
  /// Native code uses a pointer to this struct as its interface pointer, so the vtbl field must sit
  /// at that address for the thunks to receive the struct as pThis.
  /// </summary>
  private GeneratedFields generatedFields;

  private struct GeneratedFields
  {
    public ID2D1SolidColorBrush.Vtbl<CD2D1SolidColorBrushCcw>* vtbl;
    /// <summary>
    /// A second vtable pointer whose own address acts as a separate IUnknown; its thunks recover
    /// the struct by subtracting offsetof_vtblInternalIUnknown.
    /// </summary>
    public IUnknown.Vtbl<CD2D1SolidColorBrushCcw>* vtblInternalIUnknown;
    /// <summary>
    /// Receives every public QueryInterface, AddRef and Release; it points at the internal IUnknown
    /// when no outer object is given, and it is cleared in FinalRelease.
    /// </summary>
    public IUnknown* pUnkOuter;
    /// <summary>
    /// Keeps the managed brush reachable from unmanaged memory; it is rented in Initialize and
    /// returned to the shared pool in FinalRelease.
    /// </summary>
    public GCHandleT<ISolidColorBrush> objectHandle;
    public bool disposeObject;
    /// <summary>
    /// Counts only references taken through the internal IUnknown; Initialize starts it at 0, so
    /// the first AddRef makes it 1.
    /// </summary>
    public int refCount;
  }

  /// <summary>
  /// These members pass the struct by ref to shared helpers, so one implementation of the base
  /// interfaces serves several wrapper types.
  /// </summary>
  public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl(
    ref this,
    factory);
  public void SetOpacity(float opacity) => CD2D1BrushCcw.SetOpacityImpl(
    ref this,
    opacity);
  public void SetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.SetTransformImpl(
    ref this,
    transform);
  public float GetOpacity() => CD2D1BrushCcw.GetOpacityImpl(
    ref this);
  public void GetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.GetTransformImpl(
    ref this,
    transform);
  /// <summary>
  /// A null pointer makes Validate throw; because the method returns void, the caller learns of the
  /// error only through ExceptionTunnel.
  /// </summary>
  public void SetColor(DXGI_RGBA* color)
  {
    try
    {
      Validate.IsNotNull(color);

      var @object = GetObject();

      // The DXGI_RGBA is reinterpreted in place as ColorRgba128Float, so both types must share one
      // 16-byte layout of four floats.
      @object.Color = *(ColorRgba128Float*)color;
    }
    catch (Exception ex)
    {
      ExceptionTunnel.SetException(ex);
    }
  }
  public DXGI_RGBA GetColor()
  {
    try
    {
      var @object = GetObject();

      return Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(@object.Color);
    }
    catch (Exception ex)
    {
      ExceptionTunnel.SetException(ex);
      // On failure the native caller gets a zeroed color, with all four channels at 0.
      return default;
    }
  }

  /// <summary>
  /// Runs when the module loads and registers the wrapper factory under the ID2D1SolidColorBrush
  /// IID, together with the base-interface IIDs it also answers for.
  /// </summary>
  [ModuleInitializer]
  internal static void Register()
  {
    Guid iid = TerraFX.Interop.Windows.Windows.__uuidof<ID2D1SolidColorBrush>();
    ReadOnlySpan<Guid> implementedInterfaces =
      [
        TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Brush>(),
        TerraFX.Interop.Windows.Windows.__uuidof<ID2D1Resource>(),
      ];

    ComObject.RegisterCcwFactory<CD2D1SolidColorBrushCcw, ISolidColorBrush>(
      iid,
      implementedInterfaces);
  }
  static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SolidColorBrushCcw>();

  /// <summary>
  /// One vtable shared by every instance and built once during type initialization.
  /// </summary>
  private static readonly ID2D1SolidColorBrush.Vtbl<CD2D1SolidColorBrushCcw>* vtblStatic = CreateVtbl();

  /// <summary>
  /// Measures the byte distance from the struct's start to the second vtable field; SkipInit skips
  /// zeroing the local because only addresses are taken.
  /// </summary>
  [SkipLocalsInit]
  private static long GetOffsetOfVtblInternalIUnknown()
  {
    CD2D1SolidColorBrushCcw ccw;
    Unsafe.SkipInit(out ccw);

    return (byte*)&ccw.generatedFields.vtblInternalIUnknown - (byte*)&ccw;
  }
  private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
  private static readonly IUnknown.Vtbl<CD2D1SolidColorBrushCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static CD2D1SolidColorBrushCcw* GetThisFromInternalIUnknownThis(CD2D1SolidColorBrushCcw* pInternalIUnknownThis)
  {
    // For example, with an offset of 8, an internal IUnknown pointer of 0x1008 yields the struct
    // at 0x1000.
    return (CD2D1SolidColorBrushCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
  }

  /// <summary>
  /// This must run before any native call, because it installs both vtables. The count starts at 0,
  /// so whoever hands out the first pointer must AddRef it. Without an outer object, public
  /// IUnknown calls loop back to the internal IUnknown, so a single count governs the whole
  /// lifetime.
  /// </summary>
  public HRESULT Initialize(IUnknown* pUnkOuter, ISolidColorBrush @object, bool disposeObject)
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
      // If renting fails, the exception's HRESULT is returned, but the fields set above stay
      // written.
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
      // Dispose runs only when disposeObject was requested, and it runs before the handle is
      // returned because GetObject reads through that handle; an exception here is rethrown as
      // FailFastException.
      try
      {
        (GetObject() as IDisposable)?.Dispose();
      }
      catch (Exception e)
      {
        throw new FailFastException(e);
      }
    }

    // The handle goes back to the pool after disposal and before FreeComObject releases the
    // struct's memory.
    GCHandlePool.Shared.Return(ref generatedFields.objectHandle);
    generatedFields.pUnkOuter = null;

    // Block the call to IUnknown::Release on the object wrapper.
    ComObject.FreeComObject(ref this);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private CD2D1SolidColorBrushCcw* GetThis()
  {
    fixed (CD2D1SolidColorBrushCcw* pThis = &this)
    {
      return pThis;
    }
  }

  /// <summary>
  /// Valid only between a successful Initialize and FinalRelease, while the handle is rented.
  /// </summary>
  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public ISolidColorBrush GetObject()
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
  /// Entries of the primary vtable; pThis is the interface pointer that native code called through,
  /// which is also the struct's address.
  /// </summary>
  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int QueryInterface(CD2D1SolidColorBrushCcw* pThis, Guid* arg1, void** arg2)
  {
    return (int)pThis->QueryInterface(arg1, arg2);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint AddRef(CD2D1SolidColorBrushCcw* pThis)
  {
    return pThis->AddRef();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint Release(CD2D1SolidColorBrushCcw* pThis)
  {
    return pThis->Release();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static void GetFactory(CD2D1SolidColorBrushCcw* pThis, ID2D1Factory** arg1)
  {
    pThis->GetFactory(arg1);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static void SetOpacity(CD2D1SolidColorBrushCcw* pThis, float arg1)
  {
    pThis->SetOpacity(arg1);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static void SetTransform(CD2D1SolidColorBrushCcw* pThis, D2D_MATRIX_3X2_F* arg1)
  {
    pThis->SetTransform(arg1);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static float GetOpacity(CD2D1SolidColorBrushCcw* pThis)
  {
    return pThis->GetOpacity();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static void GetTransform(CD2D1SolidColorBrushCcw* pThis, D2D_MATRIX_3X2_F* arg1)
  {
    pThis->GetTransform(arg1);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static void SetColor(CD2D1SolidColorBrushCcw* pThis, DXGI_RGBA* arg1)
  {
    pThis->SetColor(arg1);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static DXGI_RGBA GetColor(CD2D1SolidColorBrushCcw* pThis)
  {
    return pThis->GetColor();
  }


  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint InternalAddRef()
  {
    // Interlocked keeps the count correct when several native threads AddRef at once.
    return (uint)Interlocked.Increment(ref generatedFields.refCount);
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  public uint InternalRelease()
  {
    // The thread whose decrement reaches 0 runs FinalRelease, which frees this struct; the return
    // then uses the local value, not the freed field.
    int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
    if (newRefCount == 0)
    {
      FinalRelease();
    }

    return (uint)newRefCount;
  }

  /// <summary>
  /// These thunks receive the address of vtblInternalIUnknown rather than of the struct, so they
  /// convert it back first.
  /// </summary>
  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static int InternalQueryInterface(
    CD2D1SolidColorBrushCcw* pInternalIUnknownThis,
    Guid* riid,
    void** ppvObject)
  {
    return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint InternalAddRef(CD2D1SolidColorBrushCcw* pInternalIUnknownThis)
  {
    return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
  }

  [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
  private static uint InternalRelease(CD2D1SolidColorBrushCcw* pInternalIUnknownThis)
  {
    return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
  }

}
