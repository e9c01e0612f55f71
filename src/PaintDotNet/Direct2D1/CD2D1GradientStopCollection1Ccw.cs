/*
 * Exposes a managed IGradientStopCollection to native Direct2D callers as an
 * ID2D1GradientStopCollection1 COM object. Native entry points in the static vtables forward to
 * instance methods, which read the managed object through a GC handle in generatedFields. Most
 * getters cast a managed enum straight to its D2D1 counterpart. On failure they store the
 * exception in ExceptionTunnel and return a default value, because their signatures carry no
 * HRESULT. Both stop getters share CopyGradientStops, differing only in which list they copy.
 * Initialize must run first, and the reference count held by the internal IUnknown drives
 * FinalRelease, which disposes the object if asked, returns the handle and calls FreeComObject.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.ComObject;
using static TerraFX.Interop.Windows.S;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1GradientStopCollection1, IGradientStopCollection>]
internal unsafe partial struct CD2D1GradientStopCollection1Ccw
	: ID2D1GradientStopCollection1.Interface, INativeGuid, IComCallableWrapper<IGradientStopCollection>, IComGetObject<IGradientStopCollection>
{
	/// <summary>
	/// Holds the two vtable pointers, the delegation target, the object handle, the dispose flag
	/// and the reference count.
	/// </summary>
	private GeneratedFields generatedFields;

	public void GetFactory(ID2D1Factory** factory)
	{
		CD2D1ResourceCcw.GetFactoryImpl<CD2D1GradientStopCollection1Ccw>(ref this, factory);
	}

	public uint GetGradientStopCount()
	{
		try
		{
			// The count reports GradientStops, and both copy methods clamp to the length of their
			// own list. A caller sizing a buffer from this count therefore gets the whole list
			// from GetGradientStops1.
			return checked((uint)GetObject().GradientStops.Count);
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return 0;
		}
	}

	public void GetGradientStops(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount)
	{
		try
		{
			// Returns void, so a failure reaches the caller only through ExceptionTunnel, and the
			// buffer may be left partly written.
			CopyGradientStops(GetObject().GammaTransformedGradientStops, gradientStops, gradientStopsCount);
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
		}
	}

	public D2D1_GAMMA GetColorInterpolationGamma()
	{
		try
		{
			// A direct cast, which relies on the managed enum sharing D2D1_GAMMA's numeric values.
			// The same holds for each enum getter below.
			return (D2D1_GAMMA)GetObject().ColorInterpolationGamma;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			// default is the enum's zero value, which the caller receives alongside the exception
			// stored in ExceptionTunnel.
			return default;
		}
	}

	public D2D1_EXTEND_MODE GetExtendMode()
	{
		try
		{
			return (D2D1_EXTEND_MODE)GetObject().ExtendMode;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return default;
		}
	}

	public void GetGradientStops1(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount)
	{
		try
		{
			// This version copies the stops as they were given, while GetGradientStops copies the
			// gamma-transformed stops.
			CopyGradientStops(GetObject().GradientStops, gradientStops, gradientStopsCount);
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
		}
	}

	public D2D1_COLOR_SPACE GetPreInterpolationSpace()
	{
		try
		{
			return (D2D1_COLOR_SPACE)GetObject().PreInterpolationSpace;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return default;
		}
	}

	public D2D1_COLOR_SPACE GetPostInterpolationSpace()
	{
		try
		{
			return (D2D1_COLOR_SPACE)GetObject().PostInterpolationSpace;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return default;
		}
	}

	public D2D1_BUFFER_PRECISION GetBufferPrecision()
	{
		try
		{
			return (D2D1_BUFFER_PRECISION)GetObject().BufferPrecision;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return default;
		}
	}

	public D2D1_COLOR_INTERPOLATION_MODE GetColorInterpolationMode()
	{
		try
		{
			return (D2D1_COLOR_INTERPOLATION_MODE)GetObject().ColorInterpolationMode;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return default;
		}
	}

	private static void CopyGradientStops(
		IReadOnlyList<GradientStop> stops,
		D2D1_GRADIENT_STOP* gradientStops,
		uint gradientStopsCount)
	{
		// A zero count returns before the null check, so a null buffer with no room requested is
		// accepted.
		if (gradientStopsCount == 0)
		{
			return;
		}

		Validate.IsNotNull(gradientStops);

		// Copies whichever is smaller. For example, a buffer of 5 with 3 stops gets 3 entries and
		// 2 untouched slots, while a buffer of 2 with 3 stops gets the first 2. The result never
		// exceeds stops.Count, so it fits in an int.
		int copyCount = (int)Math.Min(gradientStopsCount, (uint)stops.Count);
		// Reinterprets D2D1_GRADIENT_STOP as GradientStop, so both structs must keep the same
		// layout.
		var dest = (GradientStop*)gradientStops;
		for (int i = 0; i < copyCount; ++i)
		{
			dest[i] = stops[i];
		}
	}

	[ModuleInitializer]
	internal static void Register()
	{
		// Registered under the ID2D1GradientStopCollection1 IID. The base
		// ID2D1GradientStopCollection and ID2D1Resource IIDs are passed as its extra exposed
		// GUIDs.
		Guid iidIComGetObject = (Guid)__uuidof<ID2D1GradientStopCollection1>();
		ReadOnlySpan<Guid> exposedGuids = [__uuidof<ID2D1GradientStopCollection>(), __uuidof<ID2D1Resource>()];
		RegisterCcwFactory<CD2D1GradientStopCollection1Ccw, IGradientStopCollection>(iidIComGetObject, exposedGuids);
	}

	static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1GradientStopCollection1Ccw>();

	[SkipLocalsInit]
	private static long GetOffsetOfVtblInternalIUnknown()
	{
		// Finds the byte offset of vtblInternalIUnknown by subtracting field addresses, so the
		// uninitialized local is never read.
		CD2D1GradientStopCollection1Ccw self;
		Unsafe.SkipInit(out self);
		// Unsafe.ByteOffset promises to calculate "the distance in **elements** between two pointers", with element = byte
		// so we'll just do the math manually
		long offset = ((byte*)&self.generatedFields.vtblInternalIUnknown - (byte*)&self) / 1;
		return offset;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static CD2D1GradientStopCollection1Ccw* GetThisFromInternalIUnknownThis(CD2D1GradientStopCollection1Ccw* pInternalIUnknownThis)
	{
		// Turns a pointer to the vtblInternalIUnknown field back into a pointer to the struct
		// start, using the offset measured once at type initialization.
		return (CD2D1GradientStopCollection1Ccw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
	}

	public HRESULT Initialize(IUnknown* pUnkOuter, IGradientStopCollection @object, bool disposeObject)
	{
		generatedFields.vtbl = vtblStatic;
		generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
		generatedFields.pUnkOuter = pUnkOuter;
		// Starts at zero, so the first InternalAddRef yields 1 and the matching final
		// InternalRelease yields 0.
		generatedFields.refCount = 0;
		generatedFields.disposeObject = disposeObject;

		if (pUnkOuter == null)
		{
			// With no aggregating owner, the public IUnknown methods route to this wrapper's own
			// internal IUnknown.
			generatedFields.pUnkOuter = GetInternalIUnknown();
		}

		try
		{
			generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return (HRESULT)ex.HResult;
		}

		return S.S_OK;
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

		// Disposal happens only when requested. An exception here becomes FailFastException, since
		// a release path cannot report it to the caller.
		if (generatedFields.disposeObject)
		{
			try
			{
				(GetObject() as IDisposable)?.Dispose();
			}
			catch (Exception ex)
			{
				throw new FailFastException(ex);
			}
		}

		// The handle is returned after any disposal, because disposal still reads the object
		// through it.
		GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
		generatedFields.pUnkOuter = null;
		FreeComObject(ref this);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private CD2D1GradientStopCollection1Ccw* GetThis()
	{
		return (CD2D1GradientStopCollection1Ccw*)Unsafe.AsPointer(ref this);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public IGradientStopCollection GetObject()
	{
		return generatedFields.objectHandle.Target;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public HRESULT QueryInterface(Guid* riid, void** ppvObject)
	{
		// Every public IUnknown call goes through pUnkOuter, so an aggregating owner controls
		// identity and lifetime.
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

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static int QueryInterface(CD2D1GradientStopCollection1Ccw* pThis, Guid* arg1, void** arg2)
	{
		return (int)pThis->QueryInterface(arg1, arg2);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint AddRef(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->AddRef();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint Release(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->Release();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static void GetFactory(CD2D1GradientStopCollection1Ccw* pThis, ID2D1Factory** arg1)
	{
		pThis->GetFactory(arg1);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint GetGradientStopCount(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetGradientStopCount();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static void GetGradientStops(CD2D1GradientStopCollection1Ccw* pThis, D2D1_GRADIENT_STOP* arg1, uint arg2)
	{
		pThis->GetGradientStops(arg1, arg2);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_GAMMA GetColorInterpolationGamma(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetColorInterpolationGamma();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_EXTEND_MODE GetExtendMode(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetExtendMode();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static void GetGradientStops1(CD2D1GradientStopCollection1Ccw* pThis, D2D1_GRADIENT_STOP* arg1, uint arg2)
	{
		pThis->GetGradientStops1(arg1, arg2);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_COLOR_SPACE GetPreInterpolationSpace(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetPreInterpolationSpace();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_COLOR_SPACE GetPostInterpolationSpace(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetPostInterpolationSpace();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_BUFFER_PRECISION GetBufferPrecision(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetBufferPrecision();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static D2D1_COLOR_INTERPOLATION_MODE GetColorInterpolationMode(CD2D1GradientStopCollection1Ccw* pThis)
	{
		return pThis->GetColorInterpolationMode();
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
		// Interlocked gives each releasing thread a distinct result, so FinalRelease runs only for
		// the release that reaches zero.
		if (newRefCount == 0)
		{
			FinalRelease();
		}

		return (uint)newRefCount;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static int InternalQueryInterface(CD2D1GradientStopCollection1Ccw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
	{
		return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint InternalAddRef(CD2D1GradientStopCollection1Ccw* pInternalIUnknownThis)
	{
		return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint InternalRelease(CD2D1GradientStopCollection1Ccw* pInternalIUnknownThis)
	{
		return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
	}

	private struct GeneratedFields
	{
		public ID2D1GradientStopCollection1.Vtbl<CD2D1GradientStopCollection1Ccw>* vtbl;
		public IUnknown.Vtbl<CD2D1GradientStopCollection1Ccw>* vtblInternalIUnknown;
		public IUnknown* pUnkOuter;
		public GCHandleT<IGradientStopCollection> objectHandle;
		public bool disposeObject;
		public int refCount;
	}

	/// <summary>
	/// Static fields initialize in textual order, so both vtables and the offset exist before any
	/// Initialize call uses them.
	/// </summary>
	private static readonly ID2D1GradientStopCollection1.Vtbl<CD2D1GradientStopCollection1Ccw>* vtblStatic = CreateVtbl();
	private static readonly IUnknown.Vtbl<CD2D1GradientStopCollection1Ccw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

	private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
