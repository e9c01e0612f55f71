/*
 * Keeps a managed object alive behind a COM object through a normal GCHandle and exposes that
 * handle to native callers via GetObject. ComObject.CreateInstance calls Construct to set the
 * vtable and a zero count, then Initialize to allocate the handle and record whether the object
 * should be disposed. Reference counting uses Interlocked. When the count reaches zero,
 * FinalRelease disposes the object if disposeOnRelease was set and it is IDisposable, frees the
 * handle and then frees the COM memory.
 */
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

[ComObjectImplInitializeArgs(typeof(object), typeof(bool), ArgNames = new[] { "@object", "disposeOnRelease" }, ArgNullabilities = [false, false])]
unsafe partial struct CFxObjectRef
    : IUnknown.Interface,
      INativeGuid,
      IComObjectImpl<(object @object, bool disposeOnRelease)>
{
    // The handle written out is owned by this object and is freed on the final Release, so callers
    // must not free it.
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetObject(void** pGCHandle)
    {
        if (pGCHandle is null)
        {
            return HRESULT.E_POINTER;
        }

        *pGCHandle = GCHandle.ToIntPtr(this.gcHandle).ToPointer();
        return HRESULT.S_OK;
    }

    static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CFxObjectRef>();

    public static unsafe HRESULT CreateInstance(object @object, bool disposeOnRelease, Guid* riid, void** ppvObject)
    {
        return ComObject.CreateInstance<CFxObjectRef, (object @object, bool disposeOnRelease)>((@object, disposeOnRelease), riid, ppvObject);
    }

    public unsafe HRESULT Construct()
    {
        this.generatedFields.vtbl = CFxObjectRef.vtblStatic;
        this.generatedFields.refCount = 0;
        return HRESULT.S_OK;
    }

    public HRESULT Initialize((object @object, bool disposeOnRelease) args)
    {
        return Initialize(args.@object, args.disposeOnRelease);
    }

    private HRESULT Initialize(object @object, bool disposeOnRelease)
    {
        try
        {
            // A Normal handle prevents the object from being collected while native code holds
            // references to this wrapper.
            this.gcHandle = GCHandle.Alloc(@object, GCHandleType.Normal);
            this.disposeOnRelease = disposeOnRelease;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    private void FinalRelease()
    {
        // Dispose runs inside try so that the COM memory is freed even if disposing the wrapped
        // object throws.
        try
        {
            this.Dispose();
        }
        finally
        {
            ComObject.FreeComObject(ref this);
        }
    }

    private void Dispose()
    {
        try
        {
            if (this.disposeOnRelease)
            {
                // Objects that are not IDisposable return early, but the finally block below still
                // frees the handle.
                if (this.GetObject() is not IDisposable disposable)
                {
                    return;
                }

                disposable.Dispose();
            }
        }
        finally
        {
            // Freeing in finally releases the handle whether the object was disposed, skipped or
            // threw.
            if (this.gcHandle.IsAllocated)
            {
                this.gcHandle.Free();
            }
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CFxObjectRef* GetThis() => AsPointer();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        // Once the count reaches zero, FinalRelease frees this struct, so only the local count is
        // returned.
        int newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);

        switch (newRefCount)
        {
            case 0:
                this.FinalRelease();
                break;
        }

        return (uint)newRefCount;
    }

    // Each native entry point forwards the raw this pointer to the matching instance method.
    [UnmanagedCallersOnly]
    private static unsafe int QueryInterface(CFxObjectRef* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly]
    private static unsafe uint AddRef(CFxObjectRef* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly]
    private static unsafe uint Release(CFxObjectRef* pThis) => pThis->Release();

    [UnmanagedCallersOnly]
    private static unsafe int GetObject(CFxObjectRef* pThis, void** arg1) => (int)pThis->GetObject(arg1);

    static unsafe CFxObjectRef()
    {
        vtblStatic = CreateVtbl();
    }
}
