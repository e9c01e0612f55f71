/*
 * Wraps a managed object in a COM object that exposes IUnknown plus a GetObject method, which
 * hands native callers a GCHandle to that object. ComObject.CreateInstance drives creation by
 * calling Construct, which sets the vtable and count, and then Initialize, which allocates handles
 * to the holder, the object and, when the object implements IObjectRef, a lifetime reference
 * created from it. Reference counting is guarded by the holder's lock instead of Interlocked
 * operations. On the final Release the holder is notified under that lock; after unlocking, the
 * cached CcwEntry items, the lifetime reference, both handles and finally the COM memory are
 * released.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1304:Non-private readonly fields should begin with upper-case letter", Justification = "Matching native naming conventions.")]
[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1307:Accessible fields should begin with upper-case letter", Justification = "Matching native naming conventions.")]
[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:Field names should not contain underscore", Justification = "Matching native naming conventions.")]
[ComObjectImplInitializeArgs(typeof(DynamicCcwHolder), typeof(object), ArgNames = new[] { "holder", "@object" }, ArgNullabilities = [false, false])]
internal unsafe partial struct CDynamicCcw
    : IUnknown.Interface,
      INativeGuid,
      IComObjectImpl<(DynamicCcwHolder holder, object @object)>
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        // TryLock takes the holder's lock only while holderHandle is allocated, and lockTaken
        // tells the finally block whether there is a lock to release.
        TryLock(out var lockTaken);
        try
        {
            var newRefCount = ++generatedFields.refCount;
            return (uint)newRefCount;
        }
        finally
        {
            Unlock(lockTaken);
        }
    }

    public uint Release()
    {
        // Cleanup is deferred to the finally block so that it runs only after the holder's lock
        // has been released.
        var freeThis = false;

        TryLock(out var lockTaken);
        try
        {
            var newRefCount = --generatedFields.refCount;
            if (newRefCount == 0)
            {
                // The holder is notified while its lock is still held and before holderHandle is
                // freed further down.
                holderHandle.Target.OnCcwFinalRelease();
                freeThis = true;
                return 0;
            }

            return (uint)newRefCount;
        }
        finally
        {
            // Unlocking must come before the cleanup below, because Unlock reads
            // holderHandle.Target and holderHandle is freed later in this block.
            Unlock(lockTaken);

            if (freeThis)
            {
                // Each entry releases its COM pointer before the vector's own storage is disposed.
                for (nuint i = 0; i < vecCcw.Length; ++i)
                {
                    vecCcw[i].Dispose();
                }

                vecCcw.Dispose();

                // lifetimeRefHandle stays default when the object did not implement IObjectRef, so
                // it is disposed and freed only when allocated.
                if (lifetimeRefHandle.IsAllocated)
                {
                    lifetimeRefHandle.Target?.Dispose();
                    lifetimeRefHandle.Free();
                }

                objectHandle.Free();
                holderHandle.Free();

                // Freeing the COM memory comes last because the handle fields read above live
                // inside this struct.
                ComObject.FreeComObject(ref this);
            }
        }
    }

    // The pointer written out is this object's own handle, not a new one; it stays valid until the
    // final Release frees it, so callers must not free it themselves.
    public HRESULT GetObject(void** pGCHandle)
    {
        if (pGCHandle is null)
        {
            return HRESULT.E_POINTER;
        }

        *pGCHandle = objectHandle.ToIntPtr().ToPointer();
        return HRESULT.S_OK;
    }

    private void Lock() => holderHandle.Target.Lock();

    private void TryLock(out bool lockTaken)
    {
        if (!holderHandle.IsAllocated)
        {
            lockTaken = false;
        }
        else
        {
            lockTaken = true;
            Lock();
        }
    }

    private void Unlock() => holderHandle.Target.Unlock();

    private void Unlock(bool lockHeld)
    {
        if (lockHeld)
        {
            Unlock();
        }
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CDynamicCcw>();

    public static unsafe HRESULT CreateInstance(DynamicCcwHolder holder, object @object, Guid* riid, void** ppvObject)
    {
        return ComObject.CreateInstance<CDynamicCcw, (DynamicCcwHolder holder, object @object)>((holder, @object), riid, ppvObject);
    }

    // Only the vtable and a zero count are set here; the handles are filled in afterwards by
    // Initialize.
    public unsafe HRESULT Construct()
    {
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.refCount = 0;
        return HRESULT.S_OK;
    }

    public HRESULT Initialize((DynamicCcwHolder holder, object @object) args)
    {
        return Initialize(args.holder, args.@object);
    }

    private HRESULT Initialize(DynamicCcwHolder holder, object @object)
    {
        try
        {
            this.holderHandle = GCHandle<DynamicCcwHolder>.Alloc(holder);
            this.objectHandle = GCHandle<object>.Alloc(@object);
            // Objects that do not implement IObjectRef leave lifetimeRefHandle as default, which
            // Release detects through IsAllocated.
            var lifetimeRef = (@object as IObjectRef)?.CreateRef();
            this.lifetimeRefHandle = lifetimeRef != null ? GCHandle<IObjectRef>.Alloc(lifetimeRef) : default;
        }
        catch (Exception ex)
        {
            // A failed allocation is reported as the exception's HRESULT rather than thrown.
            return (HRESULT)ex.HResult;
        }

        this.vecCcw = default;

        return HRESULT.S_OK;
    }

    private void FinalRelease()
    {
        try
        {
        }
        finally
        {
            ComObject.FreeComObject(ref this);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CDynamicCcw* GetThis() => AsPointer();

    // Each native entry point forwards the raw this pointer to the matching instance method,
    // casting HRESULT to int for the native signature.
    [UnmanagedCallersOnly]
    private static unsafe int QueryInterface(CDynamicCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly]
    private static unsafe uint AddRef(CDynamicCcw* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly]
    private static unsafe uint Release(CDynamicCcw* pThis) => pThis->Release();

    [UnmanagedCallersOnly]
    private static unsafe int GetObject(CDynamicCcw* pThis, void** arg1) => (int)pThis->GetObject(arg1);

    // The vtable is built once per type here and shared by every instance through Construct.
    static unsafe CDynamicCcw()
    {
        vtblStatic = CreateVtbl();
    }

    [SuppressMessage("StyleCop.CSharp.LayoutRules", "SA1502:Element should not be on a single line", Justification = "Compactness")]
    private struct CcwEntry(Guid iid, IUnknown* pCcw)
    {
        public void Dispose()
        {
            spCcw.Dispose();
        }

        public Guid iid = iid;
        public ComPtr<IUnknown> spCcw = pCcw;
    } // CcwEntry
}
