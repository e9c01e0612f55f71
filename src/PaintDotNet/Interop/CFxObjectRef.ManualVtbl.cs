/*
 * Wraps one managed object in a reference-counted COM object whose vtable routes QueryInterface,
 * AddRef, Release and GetObject to instance methods. Initialize rents a pooled GC handle for the
 * object and records whether to dispose it. AddRef and Release use atomic interlocked operations
 * with no lock. When the count reaches zero, FinalRelease disposes the object if requested and
 * disposable, returns the handle and frees the struct. GetObject hands the handle out as a raw
 * pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

using CallConvMemberFunction = System.Runtime.CompilerServices.CallConvMemberFunction;

[ComObjectImplInitializeArgs(typeof(object), "@object", typeof(bool), "disposeOnRelease")]
internal unsafe partial struct CFxObjectRef : IComObjectImpl<(object @object, bool disposeOnRelease)>
{
    /// <summary>
    /// disposeOnRelease is set only after Rent succeeds. If Rent throws, the exception's HResult is
    /// returned instead.
    /// </summary>
    private HRESULT Initialize(object @object, bool disposeOnRelease)
    {
        try
        {
            this.gcHandle = GCHandlePool.Shared.Rent(@object);
            this.disposeOnRelease = disposeOnRelease;
            return S.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    private unsafe void FinalRelease()
    {
        try
        {
            // An exception from Dispose is wrapped in FailFastException and rethrown. In that case
            // FreeComObject below is not reached.
            Dispose();
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }
        ComObject.FreeComObject(ref this);
    }

    private void Dispose()
    {
        try
        {
            if (this.disposeOnRelease)
            {
                // A non-disposable object causes an early return, but the finally block still
                // returns the handle.
                if (IFxObjectRefExtensions.GetObject(ref this) as IDisposable is not { } disposable)
                {
                    return;
                }

                disposable.Dispose();
            }
        }
        finally
        {
            // The handle goes back to the pool whether or not disposal ran or threw.
            GCHandlePool.Shared.Return(ref this.gcHandle);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe CFxObjectRef* GetThis()
    {
        return (CFxObjectRef*)Unsafe.AsPointer(ref this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef()
    {
        return (uint)Interlocked.Increment(ref generatedFields.refCount);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release()
    {
        // Decrement returns the new value, so exactly one caller observes 0. For example, two
        // concurrent Release calls on a count of 2 see 1 and 0, and only the second runs
        // FinalRelease.
        var result = Interlocked.Decrement(ref generatedFields.refCount);
        if (result == 0)
        {
            FinalRelease();
        }
        return (uint)result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT GetObject(void** pGCHandle)
    {
        if (pGCHandle is null)
        {
            return E.E_POINTER;
        }

        // The handle is written as its IntPtr, which GCHandle.FromIntPtr turns back into the
        // handle. It stays valid until final release returns it.
        var intPtr = GCHandle.ToIntPtr(this.gcHandle);
        *pGCHandle = intPtr.ToPointer();
        return S.S_OK;
    }

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe int QueryInterface(CFxObjectRef* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe uint AddRef(CFxObjectRef* pThis) => pThis->AddRef();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe uint Release(CFxObjectRef* pThis) => pThis->Release();

    [UnmanagedCallersOnly(CallConvs = [ typeof(CallConvMemberFunction) ])]
    private static unsafe int GetObject(CFxObjectRef* pThis, void** arg1) => (int)pThis->GetObject(arg1);

    /// <summary>
    /// Builds the shared vtable once for the type.
    /// </summary>
    static unsafe CFxObjectRef()
    {
        vtblStatic = CreateVtbl();
    }
}
