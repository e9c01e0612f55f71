/*
 * COM object that holds a managed object through a pooled GCHandle and reports that handle to
 * native callers through GetObject. Construct sets the vtable and a zero count, and Initialize
 * then rents the handle. AddRef and Release adjust the count atomically. When Release brings the
 * count to zero, FinalRelease disposes the held object if requested, returns the handle and frees
 * the COM memory. Static UnmanagedCallersOnly thunks form the vtable that native code calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Runtime;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    [ComObjectImplInitializeArgs(ArgTypes = new[] { typeof(object), typeof(bool) }, ArgNullabilities = new[] { false, false }, ArgNames = new[] { "@object", "disposeOnRelease" })]
    internal unsafe partial struct CFxObjectRef
        : IUnknown.Interface, INativeGuid, IComObjectImpl<(object @object, bool disposeOnRelease)>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT GetObject(void** pGCHandle)
        {
            // A null out-pointer is rejected with E_POINTER before anything is written.
            if (pGCHandle == null)
            {
                return unchecked((HRESULT)(E.E_POINTER));
            }

            *pGCHandle = GCHandle.ToIntPtr(this.gcHandle).ToPointer();
            return S.S_OK;
        }

        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CFxObjectRef>();

        public static unsafe HRESULT CreateInstance(object @object, bool disposeOnRelease, Guid* riid, void** ppvObject)
            => ComObject.CreateInstance<CFxObjectRef, (object, bool)>((@object, disposeOnRelease), riid, ppvObject);

        #region IComObjectImpl<(object @object, bool disposeOnRelease)> implementation

        public unsafe HRESULT Construct()
        {
            this.generatedFields.vtbl = vtblStatic;
            this.generatedFields.refCount = 0;
            return S.S_OK;
        }

        // Forwards through a pointer to this same struct into the private overload.
        public HRESULT Initialize((object @object, bool disposeOnRelease) args)
            => ((CFxObjectRef*)Unsafe.AsPointer(ref this))->Initialize(args.@object, args.disposeOnRelease);

        private HRESULT Initialize(object @object, bool disposeOnRelease)
        {
            // The method returns an HRESULT, so any exception from renting the handle is turned
            // into its HResult instead of being thrown to the caller.
            try
            {
                this.gcHandle = GCHandlePool.Shared.Rent(@object);
                this.disposeOnRelease = disposeOnRelease;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                return unchecked((HRESULT)ex.HResult);
            }
        }

        private void FinalRelease()
        {
            try
            {
                // Dispose runs inside try so that the COM memory is freed in finally even if
                // disposing the held object throws.
                Dispose();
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
                // The held object is disposed only when disposeOnRelease was true and it
                // implements IDisposable. Otherwise the handle is simply returned.
                if (this.disposeOnRelease)
                {
                    // The object is read through the handle, so this must happen before the handle
                    // goes back to the pool.
                    if (IFxObjectRefExtensions.GetObject(ref this) is IDisposable d)
                    {
                        d.Dispose();
                    }
                }
            }
            finally
            {
                GCHandlePool.Shared.Return(ref this.gcHandle);
            }
        }

        #endregion

        #region Vtable

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private CFxObjectRef* GetThis() => (CFxObjectRef*)Unsafe.AsPointer(ref this);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef()
        {
            int count = Interlocked.Increment(ref this.generatedFields.refCount);
            return (uint)count;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint Release()
        {
            int count = Interlocked.Decrement(ref this.generatedFields.refCount);

            // Only the decrement that reaches exactly zero runs FinalRelease. Interlocked makes
            // sure just one thread sees that zero.
            if (count == 0)
            {
                FinalRelease();
            }

            return (uint)count;
        }

        // Native code calls these thunks through the vtable with the member-function convention,
        // and each forwards to the instance method.
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int QueryInterface(CFxObjectRef* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint AddRef(CFxObjectRef* pThis) => pThis->AddRef();
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint Release(CFxObjectRef* pThis) => pThis->Release();
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int GetObject(CFxObjectRef* pThis, void** arg1) => (int)pThis->GetObject(arg1);

        // The static constructor builds the vtable once, before any Construct call can copy
        // vtblStatic into an instance.
        static CFxObjectRef() => vtblStatic = CreateVtbl();

        #endregion
    }
}
