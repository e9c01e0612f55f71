/*
 * Exposes a managed object to native callers as a COM object laid out in a struct, whose static
 * vtable routes QueryInterface, AddRef, Release and GetObject to instance methods. Initialize
 * stores the holder, the object and an optional lifetime reference in pooled GC handles. The
 * reference count is guarded by the holder's lock once the holder handle exists. When Release
 * brings the count to zero, it notifies the holder, unlocks, then tears down the cached entries,
 * the lifetime reference and the handles before freeing the struct's memory.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

using CallConvMemberFunction = System.Runtime.CompilerServices.CallConvMemberFunction;

[ComObjectImplInitializeArgs(typeof(DynamicCcwHolder), "holder", typeof(object), "@object")]
internal unsafe partial struct CDynamicCcw : IComObjectImpl<(DynamicCcwHolder, object)>
{
    /// <summary>
    /// Rents the handles in the order holder, object, lifetime reference. If Rent or CreateRef
    /// throws, the exception's HResult is returned and the vecCcw assignment after the try is
    /// skipped.
    /// </summary>
    [MemberNotNull(nameof(holderHandle))]
    [MemberNotNull(nameof(objectHandle))]
    [MemberNotNull(nameof(lifetimeRefHandle))]
    private HRESULT Initialize(DynamicCcwHolder holder, object @object)
    {
        try
        {
            holderHandle = GCHandlePool.Shared.Rent(holder);
            objectHandle = GCHandlePool.Shared.Rent(@object);

            // A lifetime reference exists only when the object implements IObjectRef and CreateRef
            // returns non-null. Otherwise the handle stays default, and Release checks that
            // through IsAllocated.
            var lifetimeRef = (@object as IObjectRef)?.CreateRef();
            if (lifetimeRef != null)
            {
                lifetimeRefHandle = GCHandlePool.Shared.Rent(lifetimeRef);
            }
            else
            {
                lifetimeRefHandle = default;
            }
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }

        vecCcw = default;

        return S.S_OK;
    }

    private void Lock() => holderHandle.Target.Lock();
    /// <summary>
    /// lockTaken records whether Lock ran, so Unlock(bool) releases only a lock that was actually
    /// taken.
    /// </summary>
    private void TryLock(out bool lockTaken)
    {
        // We might be in the middle of object creation/deletion.
        if (holderHandle.IsAllocated)
        {
            lockTaken = true;
            Lock();
        }
        else
        {
            lockTaken = false;
        }
    }
    private void Unlock() => holderHandle.Target.Unlock();
    private void Unlock(bool lockHeld) { if (lockHeld) Unlock(); }

    [MemberNotNull(nameof(holderHandle))]
    [MemberNotNull(nameof(objectHandle))]
    [MemberNotNull(nameof(lifetimeRefHandle))]
    private unsafe void FinalRelease()
    {
        try
        {
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }
        ComObject.FreeComObject(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CDynamicCcw* GetThis()
    {
        return (CDynamicCcw*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        TryLock(out bool lockTaken);
        try
        {
            // The plain increment is serialized by the holder's lock when one is held. The value
            // is read inside the same lock, so the returned count matches this call's update.
            generatedFields.refCount++;
            return (uint)generatedFields.refCount;
        }
        finally
        {
            Unlock(lockTaken);
        }
    }

    public uint Release()
    {
        bool freeObject = false;
        TryLock(out bool lockTaken);
        try
        {
            generatedFields.refCount--;
            // Example: a count of 1 becomes 0. OnCcwFinalRelease then runs while the lock is still
            // held, and freeObject defers the teardown to the finally block.
            if (generatedFields.refCount == 0)
            {
                holderHandle.Target.OnCcwFinalRelease();
                freeObject = true;
                return 0;
            }
            return (uint)generatedFields.refCount;
        }
        finally
        {
            // Unlocking must come before teardown. The teardown returns holderHandle to the pool,
            // after which Unlock could no longer reach holderHandle.Target.
            Unlock(lockTaken);
            if (freeObject)
            {
                // Each cached entry releases its ComPtr before the vector holding the entries is
                // disposed.
                for (nuint i = 0; i < vecCcw.Length; ++i)
                {
                    vecCcw[i].Dispose();
                }

                vecCcw.Dispose();

                // NOTE: This is not a simple one liner because we have to
                //       dispose of it before returning it to the pool.
                if (lifetimeRefHandle.IsAllocated)
                {
                    try
                    {
                        lifetimeRefHandle.Target.Dispose();
                    }
                    finally
                    {
                        GCHandlePool.Shared.Return(ref lifetimeRefHandle);
                    }
                }

                // The object and holder handles are returned after the lifetime reference.
                // FreeComObject then releases the struct's memory, so no field may be used after
                // it.
                GCHandlePool.Shared.Return(ref objectHandle);
                GCHandlePool.Shared.Return(ref holderHandle);

                ComObject.FreeComObject(ref this);
            }
        }
    }

    /// <summary>
    /// Writes the object's GC handle as a raw pointer, which a caller can turn back into a handle
    /// with GCHandle.FromIntPtr. The handle stays owned by this instance and is returned to the
    /// pool on final release.
    /// </summary>
    public HRESULT GetObject(void** pGCHandle)
    {
        if (pGCHandle is null)
        {
            return E.E_POINTER;
        }

        *pGCHandle = objectHandle.ToIntPtr().ToPointer();
        return S.S_OK;
    }

    /// <summary>
    /// These unmanaged entry points are the functions CreateVtbl places in the vtable. Each
    /// forwards the native this pointer to the instance method and returns HRESULTs as int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe int QueryInterface(CDynamicCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe uint AddRef(CDynamicCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe uint Release(CDynamicCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe int GetObject(CDynamicCcw* pThis, void** arg1) => (int)pThis->GetObject(arg1);

    /// <summary>
    /// Builds the shared vtable once per type, before any instance can install it.
    /// </summary>
    static CDynamicCcw()
    {
        vtblStatic = CreateVtbl();
    }

    private partial struct CcwEntry
    {
        /// <summary>
        /// Pairs an interface ID with a ComPtr to the CCW that serves it. Dispose releases that one
        /// reference.
        /// </summary>
        public unsafe CcwEntry(Guid iid, IUnknown* pCcw)
        {
            this.iid = iid;
            this.spCcw = pCcw;
        }

        public void Dispose()
        {
            spCcw.Dispose();
        }
    }
}
