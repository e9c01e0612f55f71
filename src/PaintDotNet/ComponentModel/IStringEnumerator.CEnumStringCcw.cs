/*
 * Exposes a managed IStringEnumerator to native callers as a COM IEnumString object that lives in
 * unmanaged memory. A module initializer registers the factory under the IEnumString IID.
 * Initialize then sets the two vtable pointers, the outer or self IUnknown, and a pooled GC handle
 * to the enumerator. Native calls arrive through static UnmanagedCallersOnly thunks that forward
 * to instance methods, which reach the enumerator through GetObject and turn exceptions into
 * HRESULTs. Public IUnknown calls go to pUnkOuter, while a separate internal IUnknown owns the
 * reference count and runs FinalRelease when the count reaches zero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel;

[ComCallableWrapperImpl<IEnumString, IStringEnumerator>]
internal unsafe partial struct CEnumStringCcw : IEnumString.Interface, IComCallableWrapper<IStringEnumerator>
{
    /// <summary>
    /// Holds all per-instance state. The IEnumString thunks receive this struct's own address as
    /// pThis, and the internal IUnknown thunks receive the address of vtblInternalIUnknown inside
    /// it.
    /// </summary>
    private GeneratedFields generatedFields;

    /// <summary>
    /// Runs once when the module loads, so the factory is registered before any code in this module
    /// can ask ComObject for an IEnumString wrapper.
    /// </summary>
    [ModuleInitializer]
    internal static void Register ()
    {
        ComObject.RegisterCcwFactory<CEnumStringCcw, IStringEnumerator> (__uuidof<IEnumString> (), default);
    }

    /// <returns>0 for success, 1 for failure (no error, but insufficient string(s)), or a negative HRESULT for failure.</returns>
    /// <remarks>
    /// Strings must be de-allocated by the client via CoTaskMemFree.
    /// </remarks>
    public HRESULT Next (uint celt, char** rgelt, uint* pceltFetched)
    {
        // A null output array is a pointer error. A null pceltFetched is allowed only when exactly
        // one string is requested, because otherwise the caller could not tell how many slots were
        // filled.
        if (rgelt == null)
        {
            return E_POINTER;
        }
        else if (pceltFetched == null && celt != 1)
        {
            return E_INVALIDARG;
        }

        // Clears every requested slot up front, so slots left unfilled on S_FALSE, or freed after
        // a failure, read as null.
        for (uint i = 0; i < celt; ++i)
        {
            rgelt[i] = null;
        }

        // Zero is stored before any work begins; the catch block never updates it, so a failure
        // reports 0 fetched.
        if (pceltFetched is not null)
        {
            *pceltFetched = 0;
        }

        uint fetchedCount = 0;

        try
        {
            IStringEnumerator @object = GetObject ();

            // Each string is copied into COM task memory, which the caller then owns. The loop
            // stops at celt strings or when the enumerator runs out.
            while (fetchedCount < celt && @object.TryGetNext (out string? next))
            {
                rgelt [fetchedCount] = (char*)Marshal.StringToCoTaskMemUni (next);
                ++fetchedCount;
            }

            if (pceltFetched is not null)
            {
                *pceltFetched = fetchedCount;
            }

            // Example: celt = 3 with two strings left fills rgelt[0] and rgelt[1], stores 2 in
            // *pceltFetched and returns S_FALSE.
            return fetchedCount == celt ? S_OK : S_FALSE;
        }
        catch (Exception ex)
        {
            // In case of failure, COM is expecting that we clean up the mess.

            for (uint i = 0; i < fetchedCount; ++i)
            {
                // Frees only the fetchedCount strings allocated before the exception, and nulls
                // their slots so the caller is not left holding freed pointers.
                Marshal.FreeCoTaskMem ((nint)rgelt [i]);
                rgelt [i] = null;
            }

            // The exception goes to ExceptionTunnel and its HResult is returned. Skip, Reset,
            // Clone and Initialize report failures the same way.
            ExceptionTunnel.SetException (ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT Skip (uint celt)
    {
        try
        {
            // Clamped because the enumerator's Skip takes an int. Example: celt = 3 with all three
            // skipped returns S_OK, while skipping only one returns S_FALSE.
            int intCelt = (int)Math.Min (celt, int.MaxValue);
            int skipped = GetObject ().Skip (intCelt);
            return skipped == (int)celt ? S_OK : S_FALSE;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException (ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT Reset()
    {
        try
        {
            GetObject ().Reset ();
            return S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException (ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT Clone(IEnumString** ppenum)
    {
        // The out pointer is checked and then cleared, so any failure after this point leaves
        // *ppenum null.
        if (ppenum == null)
        {
            return E_POINTER;
        }

        *ppenum = null;

        try
        {
            // The managed clone is disposed on return whether or not wrapping succeeded. The
            // HRESULT from ComObject.GetIUnknown is returned unchanged.
            using var clone = GetObject ().Clone ();
            return ComObject.GetIUnknown<IEnumString> (clone, ppenum);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException (ex);
            return (HRESULT)ex.HResult;
        }
    }

    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CEnumStringCcw> ();

    private struct GeneratedFields
    {
        public IEnumString.Vtbl<CEnumStringCcw>* vtbl;
        public IUnknown.Vtbl<CEnumStringCcw>* vtblInternalIUnknown;
        public IUnknown* pUnkOuter;
        /// <summary>
        /// Keeps the managed enumerator reachable from unmanaged memory. It is rented in Initialize
        /// and returned to the pool in FinalRelease.
        /// </summary>
        public GCHandleT<IStringEnumerator> objectHandle;
        public bool disposeObject;
        /// <summary>
        /// Counts internal IUnknown references only. It starts at 0, and when it drops back to 0
        /// the wrapper is freed.
        /// </summary>
        public int refCount;
    }

    /// <summary>
    /// Built once and shared by every instance; Initialize points each new wrapper at these tables.
    /// </summary>
    private static readonly IEnumString.Vtbl<CEnumStringCcw>* vtblStatic = CreateVtbl ();
    private static readonly IUnknown.Vtbl<CEnumStringCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown ();
    /// <summary>
    /// Byte distance from the struct start to vtblInternalIUnknown, used to recover the struct
    /// address from an internal IUnknown pointer.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown ();

    [SkipLocalsInit]
    private static unsafe long GetOffsetOfVtblInternalIUnknown()
    {
        // The local is never read; only addresses are subtracted, so its contents do not matter.
        // Example: in a 64-bit process, if an 8-byte vtbl sits at the start with
        // vtblInternalIUnknown right after it, the result is 8.
        Unsafe.SkipInit (out CEnumStringCcw junk);

        return (nint)(&junk.generatedFields.vtblInternalIUnknown) - (nint)(&junk);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CEnumStringCcw* GetThisFromInternalIUnknownThis (CEnumStringCcw* pInternalIUnknownThis)
    {
        // Callers of the internal IUnknown pass the address of vtblInternalIUnknown. Subtracting
        // the offset gives back the start of the struct; for example, a pointer 8 bytes in, minus
        // an offset of 8, yields the start.
        return (CEnumStringCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
    }

    public HRESULT Initialize (IUnknown* pUnkOuter, IStringEnumerator @object, bool disposeObject)
    {
        generatedFields.vtbl = vtblStatic;
        generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;

        generatedFields.pUnkOuter = pUnkOuter;
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        if (pUnkOuter is null)
        {
            // Without an outer object the wrapper aggregates itself: its public IUnknown calls
            // land on its own internal IUnknown and refCount.
            generatedFields.pUnkOuter = GetInternalIUnknown ();
        }

        try
        {
            generatedFields.objectHandle = GCHandlePool.Shared.Rent (@object);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException (ex);
            return (HRESULT)ex.HResult;
        }

        return S_OK;
    }

    private void FinalRelease ()
    {
        // Disposes the enumerator only when the wrapper owns it. InternalRelease returns just a
        // count, so a throwing Dispose is escalated to a FailFastException.
        if (generatedFields.disposeObject)
        {
            try
            {
                ((IDisposable?)GetObject ())?.Dispose ();
            }
            catch (Exception ex)
            {
                throw new FailFastException (ex);
            }
        }

        // Returns the handle before the memory is freed. After FreeComObject releases this struct,
        // no field may be touched.
        GCHandlePool.Shared.Return (ref generatedFields.objectHandle);

        generatedFields.pUnkOuter = null;
        ComObject.FreeComObject (ref this);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    private CEnumStringCcw* GetThis() => (CEnumStringCcw*)Unsafe.AsPointer (ref this);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IStringEnumerator GetObject ()
    {
        // Valid only between a successful Initialize and FinalRelease, while the handle is rented.
        return generatedFields.objectHandle.Target;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface (Guid* riid, void** ppvObject)
    {
        // Forwards to pUnkOuter, which is either the aggregating outer object or this wrapper's
        // internal IUnknown.
        return generatedFields.pUnkOuter->QueryInterface (riid, ppvObject);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef ()
    {
        return generatedFields.pUnkOuter->AddRef ();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release ()
    {
        return generatedFields.pUnkOuter->Release ();
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int QueryInterface (CEnumStringCcw * pThis, Guid* arg1, void** arg2)
    {
        // These IEnumString thunks receive the struct address itself, so they forward without any
        // pointer adjustment.
        return pThis->QueryInterface (arg1, arg2);
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static uint AddRef (CEnumStringCcw * pThis)
    {
        return pThis->AddRef ();
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static uint Release (CEnumStringCcw * pThis)
    {
        return pThis->Release ();
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int Next (CEnumStringCcw * pThis, uint arg1, char** arg2, uint* arg3)
    {
        return pThis->Next(arg1, arg2, arg3);
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int Skip (CEnumStringCcw * pThis, uint arg1)
    {
        return pThis->Skip (arg1);
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int Reset (CEnumStringCcw * pThis)
    {
        return pThis->Reset ();
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int Clone (CEnumStringCcw * pThis, IEnumString** arg1)
    {
        return pThis->Clone(arg1);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef ()
    {
        // Interlocked keeps the count consistent when references are added and released from
        // different threads.
        return (uint)Interlocked.Increment (ref generatedFields.refCount);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease ()
    {
        int newRefCount = Interlocked.Decrement (ref generatedFields.refCount);

        // Only the call that brings the count to exactly zero runs FinalRelease. The new count is
        // returned in every case.
        if (newRefCount == 0)
        {
            FinalRelease ();
        }

        return (uint)newRefCount;
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static int InternalQueryInterface (CEnumStringCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
    {
        // These internal IUnknown thunks first shift the incoming pointer back to the start of the
        // struct.
        CEnumStringCcw* pThis = GetThisFromInternalIUnknownThis (pInternalIUnknownThis);
        return pThis->InternalQueryInterface (riid, ppvObject);
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static uint InternalAddRef (CEnumStringCcw* pInternalIUnknownThis)
    {
        CEnumStringCcw* pThis = GetThisFromInternalIUnknownThis (pInternalIUnknownThis);
        return pThis->InternalAddRef ();
    }

    [UnmanagedCallersOnly (CallConvs = [typeof (CallConvMemberFunction)])]
    private static uint InternalRelease (CEnumStringCcw* pInternalIUnknownThis)
    {
        CEnumStringCcw* pThis = GetThisFromInternalIUnknownThis (pInternalIUnknownThis);
        return pThis->InternalRelease ();
    }
}
