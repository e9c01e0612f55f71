/*
 * Exposes a managed IGradientMesh to native Direct2D callers as an ID2D1GradientMesh COM object.
 * Native calls enter through the UnmanagedCallersOnly methods placed in the static vtables. These
 * forward to instance methods, which reach the managed object through the GC handle kept in
 * generatedFields. Initialize must run before any call: it installs both vtables, picks the
 * IUnknown that public calls delegate to, and rents the handle. The internal IUnknown owns the
 * reference count, and when that count reaches zero FinalRelease optionally disposes the object,
 * returns the handle and calls FreeComObject.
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

[ComCallableWrapperImpl<ID2D1GradientMesh, IGradientMesh>]
internal unsafe partial struct CD2D1GradientMeshCcw
	: ID2D1GradientMesh.Interface, INativeGuid, IComCallableWrapper<IGradientMesh>, IComGetObject<IGradientMesh>
{
	private GeneratedFields generatedFields;

	public void GetFactory(ID2D1Factory** factory)
	{
		CD2D1ResourceCcw.GetFactoryImpl<CD2D1GradientMeshCcw>(ref this, factory);
	}

	/// <summary>
	/// The native signature has no HRESULT, so a failure is stored in ExceptionTunnel and 0 is
	/// returned. The checked cast throws instead of wrapping if Count were ever negative.
	/// </summary>
	public uint GetPatchCount()
	{
		try
		{
			return checked((uint)GetObject().Patches.Count);
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			return 0;
		}
	}

	public HRESULT GetPatches(uint startIndex, D2D1_GRADIENT_MESH_PATCH* patches, uint patchesCount)
	{
		try
		{
			Validate.IsNotNull(patches);

			IReadOnlyList<GradientMeshPatch> sourcePatches = GetObject().Patches;
			// The sum is widened to ulong so a huge start cannot wrap past the test. With
			// startIndex = 4294967295 and patchesCount = 2, a uint sum would wrap to 1 and pass,
			// but the ulong sum of 4294967297 exceeds Count and throws.
			if ((ulong)startIndex + patchesCount > (ulong)sourcePatches.Count)
			{
				throw new ArgumentException("The requested patch range lies outside the gradient mesh.", nameof(patchesCount));
			}

			// Each element is copied by reinterpreting the native buffer as GradientMeshPatch, so
			// the two structs must keep identical layout and size.
			GradientMeshPatch* dest = (GradientMeshPatch*)patches;
			for (uint i = 0; i < patchesCount; ++i)
			{
				// After the range check, startIndex + i is below Count, so it fits in an int and
				// the checked cast cannot fire.
				dest[i] = sourcePatches[checked((int)(startIndex + i))];
			}

			return S.S_OK;
		}
		catch (Exception ex)
		{
			ExceptionTunnel.SetException(ex);
			// An ArgumentException carries E_INVALIDARG as its HResult, so a bad range reaches the
			// native caller as that code.
			return (HRESULT)ex.HResult;
		}
	}

	[ModuleInitializer]
	internal static void Register()
	{
		// The mesh is registered under the ID2D1GradientMesh IID, with the ID2D1Resource IID
		// passed as its one extra exposed GUID.
		Guid iidIComGetObject = (Guid)__uuidof<ID2D1GradientMesh>();
		Guid iidIUnknown = (Guid)__uuidof<ID2D1Resource>();
		ReadOnlySpan<Guid> exposedGuids = [iidIUnknown];
		RegisterCcwFactory<CD2D1GradientMeshCcw, IGradientMesh>(iidIComGetObject, exposedGuids);
	}

	static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1GradientMeshCcw>();

	[SkipLocalsInit]
	private static long GetOffsetOfVtblInternalIUnknown()
	{
		// Measures how far vtblInternalIUnknown sits from the start of the struct. Only field
		// addresses are taken, so self never needs initializing.
		CD2D1GradientMeshCcw self;
		Unsafe.SkipInit(out self);
		// Unsafe.ByteOffset promises to calculate "the distance in **elements** between two pointers", with element = byte
		// so we'll just do the math manually
		long offset = ((byte*)&self.generatedFields.vtblInternalIUnknown - (byte*)&self) / 1;
		return offset;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static CD2D1GradientMeshCcw* GetThisFromInternalIUnknownThis(CD2D1GradientMeshCcw* pInternalIUnknownThis)
	{
		// Reverses the offset: a native pointer to the vtblInternalIUnknown field is moved back to
		// the struct start. For example, if the field sits 8 bytes in, a pointer p maps back to p
		// - 8.
		return (CD2D1GradientMeshCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
	}

	public HRESULT Initialize(IUnknown* pUnkOuter, IGradientMesh @object, bool disposeObject)
	{
		generatedFields.vtbl = vtblStatic;
		generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
		generatedFields.pUnkOuter = pUnkOuter;
		// The count starts at zero, so the first InternalAddRef brings it to 1.
		generatedFields.refCount = 0;
		generatedFields.disposeObject = disposeObject;

		if (pUnkOuter == null)
		{
			// Without an outer object, the public QueryInterface, AddRef and Release delegate to
			// this wrapper's internal IUnknown instead of an aggregating owner.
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

		// The object is disposed only when the creator asked for it. A throw here ends the process
		// through FailFastException, because Release has no way to report it.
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

		GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
		generatedFields.pUnkOuter = null;
		FreeComObject(ref this);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private CD2D1GradientMeshCcw* GetThis()
	{
		return (CD2D1GradientMeshCcw*)Unsafe.AsPointer(ref this);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public IGradientMesh GetObject()
	{
		return generatedFields.objectHandle.Target;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public HRESULT QueryInterface(Guid* riid, void** ppvObject)
	{
		// All three public IUnknown methods go through pUnkOuter, so identity and lifetime follow
		// whichever IUnknown Initialize chose.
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
	private static int QueryInterface(CD2D1GradientMeshCcw* pThis, Guid* arg1, void** arg2)
	{
		return (int)pThis->QueryInterface(arg1, arg2);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint AddRef(CD2D1GradientMeshCcw* pThis)
	{
		return pThis->AddRef();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint Release(CD2D1GradientMeshCcw* pThis)
	{
		return pThis->Release();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static void GetFactory(CD2D1GradientMeshCcw* pThis, ID2D1Factory** arg1)
	{
		pThis->GetFactory(arg1);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint GetPatchCount(CD2D1GradientMeshCcw* pThis)
	{
		return pThis->GetPatchCount();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static int GetPatches(CD2D1GradientMeshCcw* pThis, uint arg1, D2D1_GRADIENT_MESH_PATCH* arg2, uint arg3)
	{
		return (int)pThis->GetPatches(arg1, arg2, arg3);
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
		// Interlocked hands each caller a distinct value, so only the release that reaches exactly
		// zero runs FinalRelease.
		if (newRefCount == 0)
		{
			FinalRelease();
		}

		return (uint)newRefCount;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static int InternalQueryInterface(CD2D1GradientMeshCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
	{
		return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint InternalAddRef(CD2D1GradientMeshCcw* pInternalIUnknownThis)
	{
		return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	private static uint InternalRelease(CD2D1GradientMeshCcw* pInternalIUnknownThis)
	{
		return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
	}

	private struct GeneratedFields
	{
		public ID2D1GradientMesh.Vtbl<CD2D1GradientMeshCcw>* vtbl;
		public IUnknown.Vtbl<CD2D1GradientMeshCcw>* vtblInternalIUnknown;
		public IUnknown* pUnkOuter;
		public GCHandleT<IGradientMesh> objectHandle;
		public bool disposeObject;
		public int refCount;
	}

	private static readonly ID2D1GradientMesh.Vtbl<CD2D1GradientMeshCcw>* vtblStatic = CreateVtbl();
	private static readonly IUnknown.Vtbl<CD2D1GradientMeshCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

	private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();
}
