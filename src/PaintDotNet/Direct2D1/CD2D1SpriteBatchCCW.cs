/*
 * Exposes a managed ISpriteBatch to native callers as a COM ID2D1SpriteBatch. Native calls enter
 * through the UnmanagedCallersOnly thunks and reach instance methods. These copy the native
 * strided or packed arrays into rented managed arrays, call the object held by a GCHandle, and
 * turn any exception into an HRESULT through ExceptionTunnel. IUnknown calls on the public vtable
 * go to pUnkOuter, which is the internal IUnknown when the object is not aggregated. The internal
 * IUnknown owns refCount, and when that count reaches zero FinalRelease releases the handle and
 * frees the struct. Initialize must run before any other call, because it installs both vtables
 * and the object handle.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using static TerraFX.Interop.DirectX.D2D1_INTERPOLATION_MODE;
using static System.Runtime.CompilerServices.MethodImplOptions;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.NativeConversions;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1SpriteBatch, ISpriteBatch>]
internal unsafe partial struct CD2D1SpriteBatchCcw
    : ID2D1SpriteBatch.Interface,
      IComCallableWrapper<ISpriteBatch>,
      IComGetObject<ISpriteBatch>
{
    // Starts with the vtable pointer for this interface
    private struct GeneratedFields
    {
        /// <summary>
        /// As the first field of the only field, this vtable pointer sits at the struct's start, so
        /// a pointer to the struct is itself a usable ID2D1SpriteBatch pointer and the thunks
        /// receive it as pThis.
        /// </summary>
        public ID2D1SpriteBatch.Vtbl<CD2D1SpriteBatchCcw>* vtbl;
        /// <summary>
        /// The internal IUnknown thunks receive a pointer to this slot rather than the struct
        /// start, and subtract offsetof_vtblInternalIUnknown to recover the struct.
        /// </summary>
        public TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1SpriteBatchCcw>* vtblInternalIUnknown;

        /// <summary>
        /// Every QueryInterface, AddRef and Release on the public vtable is forwarded through this
        /// pointer; FinalRelease sets it to null.
        /// </summary>
        public IUnknown* pUnkOuter;

        /// <summary>
        /// A Normal handle rented from GCHandlePool keeps the managed object reachable while native
        /// code holds the wrapper; it is returned in FinalRelease.
        /// </summary>
        public GCHandleT<ISpriteBatch> objectHandle;
        /// <summary>
        /// Decides whether FinalRelease disposes the wrapped object or leaves it to its other
        /// owners.
        /// </summary>
        public bool disposeObject;

        /// <summary>
        /// Changed only through Interlocked in InternalAddRef and InternalRelease.
        /// </summary>
        public int refCount;
    }

    private GeneratedFields generatedFields;

    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1SpriteBatchCcw>(ref this, factory);
    }

    public HRESULT AddSprites(
        uint spriteCount,
        D2D_RECT_F* destinationRectangles,
        D2D_RECT_U* sourceRectangles,
        DXGI_RGBA* colors,
        D2D_MATRIX_3X2_F* transforms,
        uint destinationRectanglesStride,
        uint sourceRectanglesStride,
        uint colorsStride,
        uint transformsStride)
    {
        try
        {
            // A count above int.MaxValue, for example 0x80000000, throws OverflowException here,
            // and the catch below reports it as a failed HRESULT.
            int spriteCount_I32 = checked((int)spriteCount);
            using var rentedDstRects = this.GatherDestinationRectangles(destinationRectangles, destinationRectanglesStride, spriteCount_I32);
            using var rentedSrcRects = this.GatherSourceRectangles(sourceRectangles, sourceRectanglesStride, spriteCount_I32);
            // A null colors pointer gives an empty array, and a zero stride gathers one element
            // only; see GetGatherCount.
            using var rentedColors = Gather<DXGI_RGBA, ColorRgba128Float>(colors, colorsStride, spriteCount_I32);
            using var rentedTransforms = Gather<D2D_MATRIX_3X2_F, Matrix3x2Float>(transforms, transformsStride, spriteCount_I32);
                
            // The using declarations dispose all four rented arrays when this method exits, after
            // the managed call has returned.
            GetObject().AddSprites(
                spriteCount_I32,
                rentedDstRects,
                rentedSrcRects,
                rentedColors,
                rentedTransforms);
            
            return S_OK;
        }
        catch (Exception ex)
        {
            // No exception may cross the UnmanagedCallersOnly boundary, so it is handed to
            // ExceptionTunnel and only its HResult reaches the native caller.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT SetSprites(
        uint startIndex,
        uint spriteCount,
        D2D_RECT_F* destinationRectangles,
        D2D_RECT_U* sourceRectangles,
        DXGI_RGBA* colors,
        D2D_MATRIX_3X2_F* transforms,
        uint destinationRectanglesStride,
        uint sourceRectanglesStride,
        uint colorsStride,
        uint transformsStride)
    {
        try
        {
            int spriteCount_I32 = checked((int)spriteCount);
            using var rentedDstRects = this.GatherDestinationRectangles(destinationRectangles, destinationRectanglesStride, spriteCount_I32);
            using var rentedSrcRects = this.GatherSourceRectangles(sourceRectangles, sourceRectanglesStride, spriteCount_I32);
            using var rentedColors = Gather<DXGI_RGBA, ColorRgba128Float>(colors, colorsStride, spriteCount_I32);
            using var rentedTransforms = Gather<D2D_MATRIX_3X2_F, Matrix3x2Float>(transforms, transformsStride, spriteCount_I32);
                
            // startIndex is range-checked the same way as the count, so a value above int.MaxValue
            // fails with an overflow HRESULT.
            GetObject().SetSprites(
                checked((int)startIndex),
                spriteCount_I32,
                rentedDstRects,
                rentedSrcRects,
                rentedColors,
                rentedTransforms);
            
            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetSprites(
        uint startIndex,
        uint spriteCount,
        D2D_RECT_F* destinationRectangles,
        D2D_RECT_U* sourceRectangles,
        DXGI_RGBA* colors,
        D2D_MATRIX_3X2_F* transforms)
    {
        try
        {
            int spriteCount_I32 = checked((int)spriteCount);
            // Each null output pointer gets a zero-length array, so its copy loop below runs zero
            // times and never writes through null; any other output gets spriteCount zeroed slots.
            using var rentedDstRects = new RentedArray<RectFloat>(destinationRectangles == null ? 0 : spriteCount_I32, zeroFill: true);
            using var rentedSrcRects = new RentedArray<RectInt32>(sourceRectangles == null ? 0 : spriteCount_I32, zeroFill: true);
            using var rentedColors = new RentedArray<ColorRgba128Float>(colors == null ? 0 : spriteCount_I32, zeroFill: true);
            using var rentedTransforms = new RentedArray<Matrix3x2Float>(transforms == null ? 0 : spriteCount_I32, zeroFill: true);

            // No count is passed; the managed side gets it from the array lengths, filling each
            // array starting at startIndex.
            GetObject().GetSprites(
                checked((int)startIndex),
                rentedDstRects,
                rentedSrcRects,
                rentedColors,
                rentedTransforms);
            
            // Output buffers take no stride, so element i is written densely at index i.
            for (int i = 0; i < rentedDstRects.Length; ++i)
            {
                destinationRectangles[i] = (D2D_RECT_F)rentedDstRects[i];
            }

            for (int i = 0; i < rentedSrcRects.Length; ++i)
            {
                // Source rectangles pass through CastOperators.__cast before the explicit
                // D2D_RECT_U conversion.
                sourceRectangles[i] = (D2D_RECT_U)CastOperators.__cast(in rentedSrcRects[i]);
            }

            for (int i = 0; i < rentedColors.Length; ++i)
            {
                // Unsafe.BitCast copies the bits unchanged and requires both types to have the
                // same size.
                colors[i] = Unsafe.BitCast<ColorRgba128Float, DXGI_RGBA>(rentedColors[i]);
            }

            for (int i = 0; i < rentedTransforms.Length; ++i)
            {
                transforms[i] = Unsafe.BitCast<Matrix3x2Float, D2D_MATRIX_3X2_F>(rentedTransforms[i]);
            }

            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public uint GetSpriteCount()
    {
        try
        {
            // A negative managed count fails the checked cast; the catch then returns 0.
            return checked((uint)GetObject().SpriteCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // The return type carries no HRESULT, so on failure the caller sees a count of 0 and
            // the exception is recorded only in ExceptionTunnel.
            return 0;
        }
    }

    public void Clear()
    {
        try
        {
            GetObject().Clear();
        }
        catch (Exception ex)
        {
            // Clear returns void, so a failure is visible only through ExceptionTunnel.
            ExceptionTunnel.SetException(ex);
        }
    }

    /// <summary>
    /// Returns how many elements to read: 0 for a null pointer, spriteCount for a nonzero stride,
    /// and 1 for a zero stride. For example, 5 sprites with stride 0 give 1.
    /// </summary>
    private static int GetGatherCount(void* pValues, uint stride, int spriteCount)
    {
        if (pValues == null)
        {
            return 0;
        }

        if (stride != 0)
        {
            return spriteCount;
        }

        return 1;
    }

    private static RentedArray<TManaged> Gather<TNative, TManaged>(
        TNative* pValues,
        uint stride,
        int spriteCount)
        where TNative : unmanaged
        where TManaged : unmanaged
    {
        int gatherCount = GetGatherCount(pValues, stride, spriteCount);
        RentedArray<TManaged> rentedArray = new(gatherCount, zeroFill: true);

        for (int i = 0; i < gatherCount; ++i)
        {
            // The stride is in bytes and may exceed sizeof(TNative) for interleaved data. With
            // stride 48 and i = 2, the element is read at pValues + 96, and the nint arithmetic
            // keeps the product from wrapping at 32 bits.
            TNative value = *(TNative*)((byte*)pValues + (i * (nint)stride));
            // TNative and TManaged must have identical sizes for Unsafe.BitCast to succeed.
            rentedArray[i] = Unsafe.BitCast<TNative, TManaged>(value);
        }

        return rentedArray;
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // The factory is keyed by ID2D1SpriteBatch's IID, and ID2D1Resource's IID is listed as an
        // additional interface.
        Guid clsid = __uuidof<ID2D1SpriteBatch>();
        Guid iid = __uuidof<ID2D1Resource>();
        ComObject.RegisterCcwFactory<CD2D1SpriteBatchCcw, ISpriteBatch>(clsid, [iid]);
    }

    /// <summary>
    /// Gets the GUID for this type, used by <see cref="INativeGuid.NativeGuid"/>.
    /// </summary>
    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SpriteBatchCcw>();

    /// <summary>
    /// Only addresses of the uninitialized local are taken; its contents are never read, so
    /// skipping initialization is harmless.
    /// </summary>
    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1SpriteBatchCcw tmp;
        Unsafe.SkipInit(out tmp);

        // This is the byte distance from the struct start to the internal vtable slot. In a 64-bit
        // process it is 8, because only the 8-byte vtbl pointer precedes it.
        return (nint)(&tmp.generatedFields.vtblInternalIUnknown) - (nint)(&tmp);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe CD2D1SpriteBatchCcw* GetThisFromInternalIUnknownThis(CD2D1SpriteBatchCcw* pInternalIUnknownThis)
    {
        // This is the inverse of GetOffsetOfVtblInternalIUnknown. It turns the internal IUnknown
        // pointer back into the struct pointer.
        return (CD2D1SpriteBatchCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    public HRESULT Initialize(IUnknown* pUnkOuter, ISpriteBatch @object, bool disposeObject)
    {
        this.generatedFields.vtbl = CD2D1SpriteBatchCcw.vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
        this.generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero, so the first InternalAddRef makes it 1.
        this.generatedFields.refCount = 0;
        this.generatedFields.disposeObject = disposeObject;

        // When the object is not aggregated, public IUnknown calls loop back to this struct's own
        // internal IUnknown and so to refCount.
        if (pUnkOuter == null)
            this.generatedFields.pUnkOuter = this.GetInternalIUnknown();

        try
        {
            // If renting throws, the vtables are already installed but no object handle exists,
            // and the failure HRESULT is returned.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }

        return S_OK;
    }

    private void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // The object is disposed only when ownership was handed over in Initialize, and only if it
        // implements IDisposable.
        if (this.generatedFields.disposeObject)
        {
            try
            {
                if (this.GetObject() is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Failures during release cannot be reported to the caller, so they end the
                // process through FailFastException.
                throw new FailFastException(ex);
            }
        }

        // The handle and outer pointer are cleared before FreeComObject, which is given this
        // struct itself and so must come last.
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        this.generatedFields.pUnkOuter = null;
        ComObject.FreeComObject<CD2D1SpriteBatchCcw>(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1SpriteBatchCcw* GetThis()
    {
        return (CD2D1SpriteBatchCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ISpriteBatch GetObject()
    {
        // Valid only between Initialize and FinalRelease, while the rented handle is held.
        return this.generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) =>
        (*generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() =>
        (*generatedFields.pUnkOuter).AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() =>
        (*generatedFields.pUnkOuter).Release();

    /// <summary>
    /// Native callers pass the struct pointer as the this argument, so each thunk just dereferences
    /// it and calls the matching instance method.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int QueryInterface(CD2D1SpriteBatchCcw* pThis, Guid* arg1, void** arg2)
    {
        return pThis->QueryInterface(arg1, arg2);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint AddRef(CD2D1SpriteBatchCcw* pThis)
    {
        return pThis->AddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint Release(CD2D1SpriteBatchCcw* pThis)
    {
        return pThis->Release();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void GetFactory(CD2D1SpriteBatchCcw* pThis, ID2D1Factory** arg1)
    {
        pThis->GetFactory(arg1);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int AddSprites(CD2D1SpriteBatchCcw* pThis, uint arg1, D2D_RECT_F* arg2, D2D_RECT_U* arg3, DXGI_RGBA* arg4, D2D_MATRIX_3X2_F* arg5, uint arg6, uint arg7, uint arg8, uint arg9)
    {
        return pThis->AddSprites(arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int SetSprites(CD2D1SpriteBatchCcw* pThis, uint arg1, uint arg2, D2D_RECT_F* arg3, D2D_RECT_U* arg4, DXGI_RGBA* arg5, D2D_MATRIX_3X2_F* arg6, uint arg7, uint arg8, uint arg9, uint arg10)
    {
        return pThis->SetSprites(arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9, arg10);
    }
    
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int GetSprites(CD2D1SpriteBatchCcw* pThis, uint arg1, uint arg2, D2D_RECT_F* arg3, D2D_RECT_U* arg4, DXGI_RGBA* arg5, D2D_MATRIX_3X2_F* arg6)
    {
        return pThis->GetSprites(arg1, arg2, arg3, arg4, arg5, arg6);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint GetSpriteCount(CD2D1SpriteBatchCcw* pThis)
    {
        return pThis->GetSpriteCount();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe void Clear(CD2D1SpriteBatchCcw* pThis)
    {
        pThis->Clear();
    }

    /// <summary>
    /// The static vtables are built once and shared by every instance; Initialize copies these
    /// pointers into each struct.
    /// </summary>
    private static readonly unsafe ID2D1SpriteBatch.Vtbl<CD2D1SpriteBatchCcw>* vtblStatic = CreateVtbl();

    private static readonly unsafe TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1SpriteBatchCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

    /// <summary>
    /// The offset is computed once, because the layout is the same for every instance.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() =>
        unchecked((uint)Interlocked.Increment(ref this.generatedFields.refCount));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        int tmpRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);
        // Only the decrement that reaches exactly 0 runs FinalRelease, so it runs once for the
        // final release.
        if (tmpRefCount == 0)
        {
            this.FinalRelease();
        }

        return unchecked((uint)tmpRefCount);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe int InternalQueryInterface(
        CD2D1SpriteBatchCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        // These thunks receive the internal vtable slot's address, not the struct start, so the
        // pointer is adjusted before dispatch.
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalQueryInterface(riid, ppvObject);
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalAddRef(CD2D1SpriteBatchCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalAddRef();
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    private static unsafe uint InternalRelease(CD2D1SpriteBatchCcw* pInternalIUnknownThis)
    {
        var pThis = GetThisFromInternalIUnknownThis(pInternalIUnknownThis);
        return pThis->InternalRelease();
    }
}
