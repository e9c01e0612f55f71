/*
 * Implements the COM object that exposes a managed object to native code through a holder that
 * supplies locking and a final-release notification. CreateInstance packs the holder and object
 * into the tuple that ComObject.CreateInstance passes to this type. Construct installs the shared
 * vtable with a zero count, and Initialize rents GC handles for the holder, the object and an
 * optional lifetime reference. AddRef and Release adjust the count under the holder's lock. At
 * zero, Release releases the cached per-interface CCWs, disposes the lifetime reference, returns
 * every handle and frees the struct. GetObject gives native callers the object's GC handle.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    [ComObjectImplInitializeArgs(ArgTypes = new[] { typeof(DynamicCcwHolder), typeof(object) }, ArgNullabilities = new[] { false, false }, ArgNames = new[] { "holder", "@object" })]
    internal unsafe partial struct CDynamicCcw
        : IUnknown.Interface, INativeGuid, IComObjectImpl<(DynamicCcwHolder holder, object @object)>
    {
        private partial struct CcwEntry
        {
            /// <summary>
            /// The interface ID that the cached CCW in spCcw answers for.
            /// </summary>
            private readonly Guid iid;
            private ComPtr<IUnknown> spCcw;

            public CcwEntry(Guid iid, IUnknown* pCcw)
            {
                this.iid = iid;
                this.spCcw = pCcw;
            }

            public void Dispose() => this.spCcw.Dispose();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef()
        {
            // isLocked is false when holderHandle is not allocated. The increment then runs
            // without taking the holder's lock.
            this.TryLock(out bool isLocked);

            uint count;

            try
            {
                // The count is captured inside the try, so the value returned is the one written
                // while the lock was held.
                this.generatedFields.refCount++;
                count = (uint)this.generatedFields.refCount;
            }
            finally
            {
                this.Unlock(isLocked);
            }

            return count;
        }

        public uint Release()
        {
            bool doFinally = false;

            this.TryLock(out bool isLocked);

            try
            {
                this.generatedFields.refCount--;

                // A nonzero result is returned as is. For example, 3 becomes 2 and the method
                // returns 2 with no teardown.
                if (this.generatedFields.refCount != 0)
                {
                    return (uint)this.generatedFields.refCount;
                }
                else
                {
                    // The holder is notified while the lock is still held and before any handle is
                    // returned.
                    this.holderHandle.Target.OnCcwFinalRelease();

                    doFinally = true;

                    return 0;
                }
            }
            finally
            {
                // The lock is released before teardown, because returning holderHandle below
                // leaves no Target for Unlock to call.
                this.Unlock(isLocked);

                if (doFinally)
                {
                    for (nuint i = 0; i < this.vecCcw.Length; ++i)
                    {
                        this.vecCcw[i].Dispose();
                    }

                    this.vecCcw.Dispose();

                    // The lifetime reference is disposed only if it implements IDisposable, and
                    // its handle is returned either way. The object and holder handles follow
                    // whether or not a lifetime reference exists.
                    if (this.lifetimeRefHandle.IsAllocated)
                    {
                        (this.lifetimeRefHandle.Target as IDisposable)?.Dispose();
                        GCHandlePool.Shared.Return(ref this.lifetimeRefHandle);
                    }

                    GCHandlePool.Shared.Return(ref this.objectHandle);
                    GCHandlePool.Shared.Return(ref this.holderHandle);

                    // This frees the struct's own memory, so it must remain the last use of any
                    // field.
                    ComObject.FreeComObject(ref this);
                }
            }
        }

        // A null out pointer yields E_POINTER. Otherwise the pointer receives the object handle's
        // IntPtr, which remains valid until final release.
        public HRESULT GetObject(void** pGCHandle)
        {
            if (pGCHandle == null)
            {
                return unchecked((HRESULT)(E.E_POINTER));
            }

            *pGCHandle = this.objectHandle.ToIntPtr().ToPointer();
            return S.S_OK;
        }

        private void Lock()
        {
            this.holderHandle.Target.Lock();
        }

        private void TryLock(out bool lockTaken)
        {
            if (this.holderHandle.IsAllocated)
            {
                lockTaken = true;
                this.Lock();
            }
            else
            {
                lockTaken = false;
            }
        }

        private void Unlock()
        {
            this.holderHandle.Target.Unlock();
        }

        private void Unlock(bool lockHeld)
        {
            if (lockHeld)
            {
                this.Unlock();
            }
        }

        // Supplies this type's IID pointer through NativeGuidHelper.
        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CDynamicCcw>();
        // Bundles the holder and object into the argument tuple, then queries the new object for
        // riid and writes the result into ppvObject.
        public static unsafe HRESULT CreateInstance(DynamicCcwHolder holder, object @object, Guid* riid, void** ppvObject)
            => ComObject.CreateInstance<CDynamicCcw, (DynamicCcwHolder, object)>((holder, @object), riid, ppvObject);

        #region IComObjectImpl<(DynamicCcwHolder holder, object @object)> implementation

        // Every instance shares vtblStatic. The count starts at zero here, before any reference is
        // handed out.
        public unsafe HRESULT Construct()
        {
            this.generatedFields.vtbl = vtblStatic;
            this.generatedFields.refCount = 0;
            return S.S_OK;
        }

        // Unpacks the tuple and calls the two-argument overload through a pointer to this struct.
        public HRESULT Initialize((DynamicCcwHolder holder, object @object) args)
            => ((CDynamicCcw*)Unsafe.AsPointer(ref this))->Initialize(args.holder, args.@object);

        private HRESULT Initialize(DynamicCcwHolder holder, object @object)
        {
            try
            {
                this.holderHandle = GCHandlePool.Shared.Rent(holder);
                this.objectHandle = GCHandlePool.Shared.Rent(@object);

                // Only IObjectRef objects get a lifetime reference, and only when CreateRef
                // returns non-null. In every other case the handle stays default.
                if (@object is IObjectRef objectRef)
                {
                    IObjectRef localLifetimeRef = objectRef.CreateRef();
                    this.lifetimeRefHandle = (localLifetimeRef != null) ? GCHandlePool.Shared.Rent(localLifetimeRef) : default;
                }
                else
                {
                    this.lifetimeRefHandle = default;
                }
            }
            catch (Exception ex)
            {
                return unchecked((HRESULT)ex.HResult);
            }

            // vecCcw is reset to empty only after all rents succeed, because the catch path
            // returns before reaching this line.
            this.vecCcw = default;
            return S.S_OK;
        }

        // Only frees memory. Release performs the full teardown itself and calls FreeComObject
        // directly.
        private void FinalRelease()
            => ComObject.FreeComObject(ref this);

        #endregion

        #region Vtable

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private CDynamicCcw* GetThis() => (CDynamicCcw*)Unsafe.AsPointer(ref this);

        // Native vtable entry points that forward the this pointer to the instance methods and
        // return HRESULTs as int.
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int QueryInterface(CDynamicCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint AddRef(CDynamicCcw* pThis) => pThis->AddRef();
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint Release(CDynamicCcw* pThis) => pThis->Release();
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int GetObject(CDynamicCcw* pThis, void** arg1) => (int)pThis->GetObject(arg1);

        // Builds the vtable once for the type, before Construct copies it into any instance.
        static CDynamicCcw() => vtblStatic = CreateVtbl();

        #endregion
    }
}
