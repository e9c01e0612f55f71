/*
 * Exposes a managed IDeviceEffect to native Direct2D code as a COM object implementing ID2D1Effect
 * and ID2D1Properties. Native calls arrive at static thunks marked UnmanagedCallersOnly with the
 * member-function calling convention, and each thunk forwards to an instance method on the struct.
 * Property calls go to the shared CD2D1PropertiesCcw helpers, while input and output calls reach
 * the managed effect through a GC handle. IUnknown calls go to pUnkOuter, which is either an
 * aggregating outer object or this struct's own internal IUnknown, whose reference count triggers
 * FinalRelease. Initialize must run before any other call, and managed exceptions are stored in
 * ExceptionTunnel instead of crossing into native code.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using ComObject = PaintDotNet.Interop.ComObject;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Effect, IDeviceEffect>]
internal unsafe partial struct CD2D1EffectCcw
    : ID2D1Effect.Interface,
      ID2D1Properties.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<IDeviceEffect>,
      IComGetObject<IDeviceEffect>
{
    /// <summary>
    /// Both vtables are built once and shared by every instance; each instance only stores pointers
    /// to them.
    /// </summary>
    private static readonly ID2D1Effect.Vtbl<CD2D1EffectCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1EffectCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Byte distance from the struct's start to the vtblInternalIUnknown field, used to map an
    /// internal IUnknown pointer back to the whole struct.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// The thunks treat the struct's address as the ID2D1Effect interface pointer, so vtbl must
    /// stay the first field. The address of vtblInternalIUnknown acts as a second, non-delegating
    /// IUnknown identity.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1Effect.Vtbl<CD2D1EffectCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1EffectCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        /// <summary>
        /// A Normal handle keeps the managed effect alive while native code holds this wrapper;
        /// disposeObject decides whether FinalRelease also disposes it.
        /// </summary>
        public GCHandleT<IDeviceEffect> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Counts references on the internal IUnknown only; reaching zero frees the wrapper.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    /// <summary>
    /// Each property method passes this struct by reference to the shared CD2D1PropertiesCcw
    /// implementation.
    /// </summary>
    public uint GetPropertyCount()
    {
        return CD2D1PropertiesCcw.GetPropertyCountImpl(ref this);
    }

    public HRESULT GetPropertyName(uint index, char* name, uint nameCount)
    {
        return CD2D1PropertiesCcw.GetPropertyNameImpl(ref this, index, name, nameCount);
    }

    public uint GetPropertyNameLength(uint index)
    {
        return CD2D1PropertiesCcw.GetPropertyNameLengthImpl(ref this, index);
    }

    public D2D1_PROPERTY_TYPE GetType(uint index)
    {
        return CD2D1PropertiesCcw.GetTypeImpl(ref this, index);
    }

    public uint GetPropertyIndex(char* name)
    {
        return CD2D1PropertiesCcw.GetPropertyIndexImpl(ref this, name);
    }

    public HRESULT SetValueByName(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return CD2D1PropertiesCcw.SetValueByNameImpl(ref this, name, type, data, dataSize);
    }

    /// <summary>
    /// The static thunks call this "1"-suffixed private name, which forwards to the public method;
    /// the same pattern is used for SetValue1, GetValueByName1 and GetValue1.
    /// </summary>
    private HRESULT SetValueByName1(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return SetValueByName(name, type, data, dataSize);
    }

    public HRESULT SetValue(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return CD2D1PropertiesCcw.SetValueImpl(ref this, index, type, data, dataSize);
    }

    private HRESULT SetValue1(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return SetValue(index, type, data, dataSize);
    }

    public HRESULT GetValueByName(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return CD2D1PropertiesCcw.GetValueByNameImpl(ref this, name, type, data, dataSize);
    }

    private HRESULT GetValueByName1(char* name, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return GetValueByName(name, type, data, dataSize);
    }

    public HRESULT GetValue(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return CD2D1PropertiesCcw.GetValueImpl(ref this, index, type, data, dataSize);
    }

    private HRESULT GetValue1(uint index, D2D1_PROPERTY_TYPE type, byte* data, uint dataSize)
    {
        return GetValue(index, type, data, dataSize);
    }

    public uint GetValueSize(uint index)
    {
        return CD2D1PropertiesCcw.GetValueSizeImpl(ref this, index);
    }

    public HRESULT GetSubProperties(uint index, ID2D1Properties** subProperties)
    {
        return CD2D1PropertiesCcw.GetSubPropertiesImpl(ref this, index, subProperties);
    }

    /// <summary>
    /// The native method returns void, so a failure cannot be reported as an HRESULT; the exception
    /// is left in ExceptionTunnel instead. The input wrapper is disposed when the method returns.
    /// </summary>
    public void SetInput(uint index, ID2D1Image* input, BOOL invalidate)
    {
        try
        {
            using var inputObj = ComObjectRef.CreateRef<IDeviceImage>(input);
            // A checked cast makes an index above int.MaxValue, such as 0x80000000, throw
            // OverflowException, which the catch below records.
            GetObject().SetInput(checked((int)index), inputObj, invalidate);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Unlike SetInput, this method can report failure directly, so the exception's HResult is
    /// returned, for example when the count exceeds int.MaxValue.
    /// </summary>
    public HRESULT SetInputCount(uint inputCount)
    {
        try
        {
            GetObject().InputCount = checked((int)inputCount);
            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// The out-pointer is validated and set to null first, so a caller sees null on any failure or
    /// when the managed effect has no input at that index.
    /// </summary>
    public void GetInput(uint index, ID2D1Image** input)
    {
        try
        {
            Validate.IsNotNull(input);
            *input = null;
            using var inputObj = GetObject().GetInput(checked((int)index));
            if (inputObj is not null)
            {
                ComObject.GetIUnknown<ID2D1Image>(inputObj, input).ThrowOnError();
            }
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// A failure returns 0; a negative managed InputCount, for example, makes the checked cast to
    /// uint throw and yields 0.
    /// </summary>
    public uint GetInputCount()
    {
        try
        {
            return checked((uint)GetObject().InputCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    /// <summary>
    /// The output image is the managed effect object itself, queried for ID2D1Image. A failing
    /// HRESULT is turned into an exception by ThrowOnError and caught below.
    /// </summary>
    public void GetOutput(ID2D1Image** outputImage)
    {
        try
        {
            Validate.IsNotNull(outputImage);
            *outputImage = null;
            ComObject.GetIUnknown<ID2D1Image>(GetObject(), outputImage).ThrowOnError();
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Runs when the module loads and registers a factory for IDeviceEffect under the ID2D1Effect
    /// IID, listing ID2D1Properties as an additional IID.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        Guid effectGuid = __uuidof<ID2D1Effect>();
        Guid propertiesGuid = __uuidof<ID2D1Properties>();
        ComObject.RegisterCcwFactory<CD2D1EffectCcw, IDeviceEffect>(effectGuid, new[] { propertiesGuid });
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1EffectCcw>();

    /// <summary>
    /// Only addresses are taken from the uninitialized local, never its values, so SkipInit avoids
    /// zeroing it. If 8-byte pointers are used and generatedFields sits at the struct's start, the
    /// result is 8.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1EffectCcw __;
        Unsafe.SkipInit(out __);
        return (nint)(&__.generatedFields.vtblInternalIUnknown) - (nint)Unsafe.AsPointer(ref __);
    }

    /// <summary>
    /// Native code passes the address of the vtblInternalIUnknown field, so subtracting the offset
    /// recovers the struct, for example 0x1008 minus 8 gives 0x1000.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1EffectCcw* GetThisFromInternalIUnknownThis(CD2D1EffectCcw* pInternalIUnknownThis)
    {
        return (CD2D1EffectCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// The reference count starts at 0, so the first InternalAddRef brings it to 1. On success this
    /// returns default, which is S_OK.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IDeviceEffect @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        // With no aggregating outer object, pUnkOuter points at this struct's own internal
        // IUnknown, so the public QueryInterface, AddRef and Release end up in the internal ones.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent<IDeviceEffect>(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            // If renting the handle fails, the exception is tunneled and its HRESULT is returned,
            // leaving objectHandle unset.
            ExceptionTunnel.SetException(ex); return ex.HResult;
        }
        return default;
    }

    /// <summary>
    /// Runs once, when the internal count reaches zero. Any exception during disposal becomes a
    /// FailFastException instead of propagating.
    /// </summary>
    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }
        if (generatedFields.disposeObject)
        {
            try
            {
                // Disposal must happen before the handle is returned, because GetObject reads the
                // handle's target.
                GetObject()?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        // This frees the memory holding this struct, so it must be the last step; no field may be
        // touched afterwards.
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1EffectCcw* GetThis()
    {
        // Returns the struct's own address, which is the same pointer native callers hold for
        // ID2D1Effect.
        return (CD2D1EffectCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceEffect GetObject()
    {
        // Reads the managed effect through the GC handle; this is only valid between Initialize
        // and FinalRelease.
        return generatedFields.objectHandle.Target;
    }

    /// <summary>
    /// The public IUnknown methods always delegate to pUnkOuter, so when the wrapper is aggregated,
    /// the outer object owns identity and lifetime.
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
    /// The thunks receive the native this pointer as a typed struct pointer and cast HRESULT to int
    /// for the native ABI.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1EffectCcw* pThis, Guid* arg1, void** arg2)
    {
        return (int)pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1EffectCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1EffectCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetPropertyCount(CD2D1EffectCcw* pThis)
    {
        return pThis->GetPropertyCount();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetPropertyName(CD2D1EffectCcw* pThis, uint arg1, char* arg2, uint arg3)
    {
        return (int)pThis->GetPropertyName(arg1, arg2, arg3);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetPropertyNameLength(CD2D1EffectCcw* pThis, uint arg1)
    {
        return pThis->GetPropertyNameLength(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_PROPERTY_TYPE GetType(CD2D1EffectCcw* pThis, uint arg1)
    {
        return pThis->GetType(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetPropertyIndex(CD2D1EffectCcw* pThis, char* arg1)
    {
        return pThis->GetPropertyIndex(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetValueByName1(CD2D1EffectCcw* pThis, char* arg1, D2D1_PROPERTY_TYPE arg2, byte* arg3, uint arg4)
    {
        return (int)pThis->SetValueByName1(arg1, arg2, arg3, arg4);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetValue1(CD2D1EffectCcw* pThis, uint arg1, D2D1_PROPERTY_TYPE arg2, byte* arg3, uint arg4)
    {
        return (int)pThis->SetValue1(arg1, arg2, arg3, arg4);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetValueByName1(CD2D1EffectCcw* pThis, char* arg1, D2D1_PROPERTY_TYPE arg2, byte* arg3, uint arg4)
    {
        return (int)pThis->GetValueByName1(arg1, arg2, arg3, arg4);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetValue1(CD2D1EffectCcw* pThis, uint arg1, D2D1_PROPERTY_TYPE arg2, byte* arg3, uint arg4)
    {
        return (int)pThis->GetValue1(arg1, arg2, arg3, arg4);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetValueSize(CD2D1EffectCcw* pThis, uint arg1)
    {
        return pThis->GetValueSize(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int GetSubProperties(CD2D1EffectCcw* pThis, uint arg1, ID2D1Properties** arg2)
    {
        return (int)pThis->GetSubProperties(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetInput(CD2D1EffectCcw* pThis, uint arg1, ID2D1Image* arg2, BOOL arg3)
    {
        pThis->SetInput(arg1, arg2, arg3);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int SetInputCount(CD2D1EffectCcw* pThis, uint arg1)
    {
        return (int)pThis->SetInputCount(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetInput(CD2D1EffectCcw* pThis, uint arg1, ID2D1Image** arg2)
    {
        pThis->GetInput(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetInputCount(CD2D1EffectCcw* pThis)
    {
        return pThis->GetInputCount();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetOutput(CD2D1EffectCcw* pThis, ID2D1Image** arg1)
    {
        pThis->GetOutput(arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        // Interlocked keeps the count correct when native code adds and releases references from
        // several threads.
        int refCount = Interlocked.Increment(ref generatedFields.refCount);
        return unchecked((uint)refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Exactly one caller sees zero and runs FinalRelease. The value returned comes from the
        // local, because the struct's memory is already freed by then.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);
        if (refCount == 0)
        {
            FinalRelease();
        }
        return unchecked((uint)refCount);
    }

    /// <summary>
    /// These three thunks belong to the internal IUnknown vtable, so they first adjust the pointer
    /// back to the struct start before calling the instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1EffectCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1EffectCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1EffectCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
