/*
 * Exposes a managed IRenderInfo object to native Direct2D as a COM object implementing
 * ID2D1RenderInfo. Native calls enter through static UnmanagedCallersOnly methods reached from
 * static vtables, which forward to instance methods and then to generic Impl helpers that call the
 * managed object and turn exceptions into HRESULTs after passing them to ExceptionTunnel. The
 * public IUnknown methods forward to pUnkOuter, while the separate internal IUnknown keeps the
 * reference count and runs FinalRelease when it reaches zero. Initialize must run first, since it
 * installs the vtable pointers and rents the handle that GetObject reads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1RenderInfo, PaintDotNet.Direct2D1.IRenderInfo>]
internal unsafe partial struct CD2D1RenderInfoCcw
    : ID2D1RenderInfo.Interface,
      IUnknown.Interface,
      INativeGuid,
      IComCallableWrapper<PaintDotNet.Direct2D1.IRenderInfo>,
      IComGetObject<PaintDotNet.Direct2D1.IRenderInfo>
{
    /// <summary>
    /// Sequential layout fixes the field order, so vtbl comes first among these fields and
    /// vtblInternalIUnknown sits at the offset that GetOffsetOfVtblInternalIUnknown measures.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct GeneratedFields
    {
        public ID2D1RenderInfo.Vtbl<CD2D1RenderInfoCcw>* vtbl;

        /// <summary>
        /// Second vtable slot; native calls made through it receive the address of this field as
        /// their this pointer, not the struct's start.
        /// </summary>
        public IUnknown.Vtbl<CD2D1RenderInfoCcw>* vtblInternalIUnknown;

        /// <summary>
        /// Every public QueryInterface, AddRef and Release call is forwarded here, so with an outer
        /// object its identity and lifetime govern this wrapper.
        /// </summary>
        public IUnknown* pUnkOuter;

        /// <summary>
        /// Keeps the managed object reachable while native code holds the wrapper; rented in
        /// Initialize and returned in FinalRelease.
        /// </summary>
        public GCHandleT<PaintDotNet.Direct2D1.IRenderInfo> objectHandle;

        /// <summary>
        /// When true, FinalRelease casts the managed object to IDisposable and disposes it; a null
        /// target is skipped by the null-conditional call.
        /// </summary>
        public bool disposeObject;

        /// <summary>
        /// Set to 0 in Initialize and otherwise changed only through Interlocked, so concurrent
        /// native AddRef and Release calls cannot lose updates.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    /// <summary>
    /// Shared by all instances and built once in the static constructor; Initialize only copies the
    /// pointer.
    /// </summary>
    private static readonly ID2D1RenderInfo.Vtbl<CD2D1RenderInfoCcw>* vtblStatic;

    private static readonly IUnknown.Vtbl<CD2D1RenderInfoCcw>* vtblStaticInternalIUnknown;

    /// <summary>
    /// Byte distance from the start of the struct to vtblInternalIUnknown.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown;

    [ModuleInitializer]
    internal static void Register()
    {
        // Registers a factory keyed by the ID2D1RenderInfo IID when the module loads; the default
        // span adds no further IIDs.
        ComObject.RegisterCcwFactory<CD2D1RenderInfoCcw, PaintDotNet.Direct2D1.IRenderInfo>(TerraFX.Interop.Windows.Windows.__uuidof<ID2D1RenderInfo>(), default(ReadOnlySpan<Guid>));
    }

    static CD2D1RenderInfoCcw()
    {
        vtblStatic = CreateVtbl();
        vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
    }

    /// <summary>
    /// Measures the offset on a local instance by subtracting the struct address from the field
    /// address; for example, with generatedFields first and 8-byte pointers, vtbl occupies bytes 0
    /// to 7 and the result is 8.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1RenderInfoCcw cD2D1RenderInfoCcw = default(CD2D1RenderInfoCcw);
        return ((Byte*)(&cD2D1RenderInfoCcw.generatedFields.vtblInternalIUnknown) - (Byte*)(&cD2D1RenderInfoCcw)) / 1L;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1RenderInfoCcw* GetThisFromInternalIUnknownThis(CD2D1RenderInfoCcw* pInternalIUnknownThis)
    {
        // Undoes the offset: an internal-IUnknown pointer of 1008 with an offset of 8 yields the
        // struct at 1000.
        return (CD2D1RenderInfoCcw*)((Byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
    }

    /// <summary>
    /// Fills the fields in place. If renting the handle throws, the exception goes to
    /// ExceptionTunnel and its HResult is returned instead of 0.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, PaintDotNet.Direct2D1.IRenderInfo @object, Boolean disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;
        // With no outer object, pUnkOuter is set from GetInternalIUnknown, so the public IUnknown
        // methods still have a target to forward to.
        if (pUnkOuter == null)
        {
            generatedFields.pUnkOuter = GetInternalIUnknown();
        }
        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception exception)
        {
            ExceptionTunnel.SetException(exception);
            return exception.HResult;
        }
        return 0;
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
        // Disposal must come before the handle is returned, because GetObject reads the handle's
        // target.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable)GetObject())?.Dispose();
            }
            catch (Exception e2)
            {
                // An exception from Dispose is wrapped in FailFastException rather than allowed to
                // escape into native release code.
                throw new FailFastException(e2);
            }
        }
        GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1RenderInfoCcw* GetThis()
    {
        // Unsafe.AsPointer takes the address without pinning, so the result is valid only while
        // this instance does not move.
        return (CD2D1RenderInfoCcw*)Unsafe.AsPointer(ref Unsafe.AsRef(in this));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PaintDotNet.Direct2D1.IRenderInfo GetObject()
    {
        return generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject)
    {
        return (*generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return (*generatedFields.pUnkOuter).AddRef();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        return (*generatedFields.pUnkOuter).Release();
    }

    /// <summary>
    /// Static native entry points using the C++ member-function convention; pThis is the address
    /// native code used as the interface pointer.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1RenderInfoCcw* pThis, Guid* arg1, void** arg2)
    {
        return pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1RenderInfoCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1RenderInfoCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetInputDescription(CD2D1RenderInfoCcw* pThis, UInt32 arg1, D2D1_INPUT_DESCRIPTION arg2)
    {
        return pThis->SetInputDescription(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int SetOutputBuffer(CD2D1RenderInfoCcw* pThis, D2D1_BUFFER_PRECISION arg1, D2D1_CHANNEL_DEPTH arg2)
    {
        return pThis->SetOutputBuffer(arg1, arg2);
    }

    /// <summary>
    /// SetCached and SetInstructionCountHint return void to native code, so a failure can be seen
    /// only through ExceptionTunnel.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static void SetCached(CD2D1RenderInfoCcw* pThis, BOOL arg1)
    {
        pThis->SetCached(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static void SetInstructionCountHint(CD2D1RenderInfoCcw* pThis, UInt32 arg1)
    {
        pThis->SetInstructionCountHint(arg1);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
        // FinalRelease runs on the decrement that reaches 0; for example, a count of 1 is released
        // to 0, cleanup runs, and 0 is returned.
        if (newRefCount == 0)
        {
            FinalRelease();
        }
        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1RenderInfoCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        // Internal IUnknown calls arrive with the vtblInternalIUnknown address, so it is converted
        // to the struct pointer before forwarding.
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1RenderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1RenderInfoCcw* pInternalIUnknownThis)
    {
        return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1RenderInfoCcw>();

    public HRESULT SetInputDescription(uint inputIndex, D2D1_INPUT_DESCRIPTION inputDescription)
    {
        // Instance methods pass ref this to generic helpers that accept any unmanaged type able to
        // supply the managed IRenderInfo.
        return SetInputDescriptionImpl<CD2D1RenderInfoCcw>(ref this, inputIndex, inputDescription);
    }

    public HRESULT SetOutputBuffer(D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
    {
        return SetOutputBufferImpl<CD2D1RenderInfoCcw>(ref this, bufferPrecision, channelDepth);
    }

    public void SetCached(BOOL isCached)
    {
        SetCachedImpl<CD2D1RenderInfoCcw>(ref this, isCached);
    }

    public void SetInstructionCountHint(uint instructionCount)
    {
        SetInstructionCountHintImpl<CD2D1RenderInfoCcw>(ref this, instructionCount);
    }

    internal static HRESULT SetInputDescriptionImpl<TSelf>(ref TSelf self, uint inputIndex, D2D1_INPUT_DESCRIPTION inputDescription) where TSelf : unmanaged, IComGetObject<PaintDotNet.Direct2D1.IRenderInfo>
    {
        try
        {
            // The checked cast turns an index above int.MaxValue, such as 2147483648, into an
            // OverflowException, whose HResult is returned. BitCast reinterprets the native
            // struct's bits as InputDescription without converting fields.
            self.GetObject().SetInputDescription(checked((Int32)inputIndex), Unsafe.BitCast<D2D1_INPUT_DESCRIPTION, PaintDotNet.Direct2D1.InputDescription>(inputDescription));
            return 0;
        }
        catch (Exception exception)
        {
            ExceptionTunnel.SetException(exception);
            return exception.HResult;
        }
    }

    internal static HRESULT SetOutputBufferImpl<TSelf>(ref TSelf self, D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth) where TSelf : unmanaged, IComGetObject<PaintDotNet.Direct2D1.IRenderInfo>
    {
        try
        {
            // The enum casts keep the numeric values unchanged and do no range check here.
            self.GetObject().SetOutputBuffer((BufferPrecision)bufferPrecision, (ChannelDepth)channelDepth);
            return 0;
        }
        catch (Exception exception)
        {
            ExceptionTunnel.SetException(exception);
            return exception.HResult;
        }
    }

    internal static void SetCachedImpl<TSelf>(ref TSelf self, BOOL isCached) where TSelf : unmanaged, IComGetObject<PaintDotNet.Direct2D1.IRenderInfo>
    {
        try
        {
            self.GetObject().SetCached(isCached);
        }
        catch (Exception exception)
        {
            ExceptionTunnel.SetException(exception);
        }
    }

    internal static void SetInstructionCountHintImpl<TSelf>(ref TSelf self, uint instructionCount) where TSelf : unmanaged, IComGetObject<PaintDotNet.Direct2D1.IRenderInfo>
    {
        try
        {
            // A count above int.MaxValue throws OverflowException in the checked cast, and the
            // exception is only passed to ExceptionTunnel.
            self.GetObject().SetInstructionCountHint(checked((Int32)instructionCount));
        }
        catch (Exception exception)
        {
            ExceptionTunnel.SetException(exception);
        }
    }
}
