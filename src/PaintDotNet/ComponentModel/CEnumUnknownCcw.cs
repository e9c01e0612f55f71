/*
 * Exposes a managed IObjectRefEnumerator to native callers as a COM IEnumUnknown object. The
 * struct carries two vtable pointers. The first is the IEnumUnknown vtable, whose IUnknown slots
 * forward to pUnkOuter. The second is an internal IUnknown vtable that owns the reference count.
 * Static UnmanagedCallersOnly thunks receive the native this pointer and dispatch to instance
 * methods; the internal thunks first shift that pointer back to the struct start. Initialize must
 * run before any call, and when the internal count drops to zero FinalRelease disposes the
 * enumerator if asked, returns its GC handle and frees the struct.
 */
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel
{
    [ComCallableWrapperImpl<IEnumUnknown, IObjectRefEnumerator>]
    internal unsafe partial struct CEnumUnknownCcw
        : IEnumUnknown.Interface,
        INativeGuid,
        IComCallableWrapper<IObjectRefEnumerator>,
        IComGetObject<IObjectRefEnumerator>
    {
        /// <summary>
        /// One vtable per type, shared by every instance; Initialize only stores the pointer.
        /// </summary>
        private readonly static IEnumUnknown.Vtbl<CEnumUnknownCcw>* vtblStatic = CreateVtbl();
        private readonly static IUnknown.Vtbl<CEnumUnknownCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

        /// <summary>
        /// Computed once at type initialization and used by every internal-IUnknown thunk to
        /// recover the struct address.
        /// </summary>
        private readonly static long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        /// <summary>
        /// The only instance field, so its first member sits at offset zero of the struct.
        /// </summary>
        private GeneratedFields generatedFields;

        private struct GeneratedFields
        {
            /// <summary>
            /// At offset zero, so a pointer to this field is also a pointer to the whole struct,
            /// which is why the IEnumUnknown thunks need no adjustment.
            /// </summary>
            public IEnumUnknown.Vtbl<CEnumUnknownCcw>* vtbl;
            public IUnknown.Vtbl<CEnumUnknownCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of QueryInterface, AddRef and Release from the IEnumUnknown vtable; when not
            /// aggregated, Initialize points it at this object's internal IUnknown.
            /// </summary>
            public IUnknown* pUnkOuter;
            /// <summary>
            /// A Normal handle rented from a pool, keeping the managed enumerator reachable while
            /// native code holds the wrapper.
            /// </summary>
            public GCHandleT<IObjectRefEnumerator> objectHandle;
            public bool disposeObject;
            /// <summary>
            /// Touched only through Interlocked in InternalAddRef and InternalRelease.
            /// </summary>
            public int refCount;
        }

        public HRESULT Skip(uint celt)
        {
            try
            {
                // Counts above int.MaxValue are clamped because the managed Skip takes an int.
                int c = unchecked((int)Math.Min(celt, int.MaxValue));
                // S_OK only when exactly celt items were skipped; for example celt 5 with only 3
                // items left yields 3, so the result is S_FALSE.
                return GetObject().Skip(c) == (int)celt ? S.S_OK : S.S_FALSE;
            }
            catch (Exception ex)
            {
                // Exceptions must not cross the native boundary, so the exception is handed to
                // ExceptionTunnel and its HResult is returned instead.
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT Reset()
        {
            try
            {
                GetObject().Reset();
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT Clone(IEnumUnknown** ppenum)
        {
            // The out pointer is cleared before any work so the caller sees null if cloning fails.
            if (ppenum is null)
            {
                return E.E_POINTER;
            }
            else
            {
                *ppenum = null;
            }

            try
            {
                using IObjectRefEnumerator clone = GetObject().Clone();
                // The local clone is disposed when this method exits, so the interface written to
                // ppenum relies on what ComObject.GetIUnknown produces from it.
                return ComObject.GetIUnknown(clone, ppenum);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            // Runs at module load, registering the factory under the IEnumUnknown IID.
            ComObject.RegisterCcwFactory<CEnumUnknownCcw, IObjectRefEnumerator>(TerraFX.Interop.Windows.Windows.__uuidof<IEnumUnknown>());
        }

        static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CEnumUnknownCcw>();

        [SkipLocalsInit] // safe to use given we're just computing offsetof()
        private static long GetOffsetOfVtblInternalIUnknown()
        {
            CEnumUnknownCcw thisStruct;
            Unsafe.SkipInit(out thisStruct);
            // Only field addresses are taken, never values; on a 64-bit process the 8-byte vtbl
            // pointer comes first, giving an offset of 8.
            return (nint)(&thisStruct.generatedFields.vtblInternalIUnknown) - (nint)(&thisStruct);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static CEnumUnknownCcw* GetThisFromInternalIUnknownThis(CEnumUnknownCcw* pInternalIUnknownThis)
        {
            // Callers of the internal vtable pass the address of vtblInternalIUnknown; for
            // example, 0x1008 minus an offset of 8 gives the struct at 0x1000.
            return (CEnumUnknownCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        public HRESULT Initialize(IUnknown* pUnkOuter, IObjectRefEnumerator @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            // The count starts at zero, so whoever hands the wrapper out must take the first
            // reference.
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;

            if (pUnkOuter is null)
            {
                // Without an outer object, IUnknown calls on the public vtable loop back into this
                // object's own internal IUnknown and its count.
                generatedFields.pUnkOuter = this.GetInternalIUnknown();
            }

            try
            {
                // If renting fails, the error is returned as an HRESULT, leaving the vtables and
                // outer pointer already set but no handle.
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

            // The object is disposed before its handle is returned, because GetObject reads the
            // handle's target.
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
            // Frees this struct's memory, so no field may be touched after this call.
            PaintDotNet.Interop.ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private CEnumUnknownCcw* GetThis() => (CEnumUnknownCcw*)Unsafe.AsPointer(ref this);

        /// <summary>
        /// Valid only between Initialize and FinalRelease, while the handle is rented.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRefEnumerator GetObject() => generatedFields.objectHandle.Target;

        /// <summary>
        /// All three public IUnknown methods delegate to pUnkOuter, keeping identity and lifetime
        /// with the outer object when aggregated.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT QueryInterface(Guid* riid, void** ppvObject) => generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef() => generatedFields.pUnkOuter->AddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint Release() => generatedFields.pUnkOuter->Release();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int QueryInterface(CEnumUnknownCcw* pThis, Guid* arg1, void** arg2) => pThis->QueryInterface(arg1, arg2);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint AddRef(CEnumUnknownCcw* pThis) => pThis->AddRef();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint Release(CEnumUnknownCcw* pThis) => pThis->Release();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int Next(CEnumUnknownCcw* pThis, uint arg1, IUnknown** arg2, uint* arg3) => pThis->Next(arg1, arg2, arg3);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int Skip(CEnumUnknownCcw* pThis, uint arg1) => pThis->Skip(arg1);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int Reset(CEnumUnknownCcw* pThis) => pThis->Reset();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int Clone(CEnumUnknownCcw* pThis, IEnumUnknown** arg1) => pThis->Clone(arg1);

        /// <summary>
        /// Atomic so concurrent AddRef and Release calls from native threads keep an exact count.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef() => unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            int refCount = Interlocked.Decrement(ref generatedFields.refCount);

            // Only the call that takes the count to zero runs FinalRelease, so teardown happens
            // once.
            if (refCount == 0)
            {
                FinalRelease();
            }

            return unchecked((uint)refCount);
        }

        /// <summary>
        /// These three thunks make up the internal IUnknown vtable, and each one first converts the
        /// field pointer it receives into the struct pointer.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int InternalQueryInterface(CEnumUnknownCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint InternalAddRef(CEnumUnknownCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint InternalRelease(CEnumUnknownCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
    }
}
