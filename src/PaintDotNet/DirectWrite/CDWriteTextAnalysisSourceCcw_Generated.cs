/*
 * COM plumbing that lets this struct act as a native IDWriteTextAnalysisSource backed by a managed
 * ITextAnalysisSource. A module initializer registers a wrapper factory under the interface's IID,
 * and Initialize stores two vtables, the outer unknown and a normal GCHandle to the managed
 * object. Public IUnknown calls go through pUnkOuter, which is the struct's own internal IUnknown
 * unless another object aggregates it. The internal IUnknown keeps the reference count, and when
 * that count reaches zero FinalRelease disposes the pinned buffers, optionally disposes the
 * managed object, returns the handle and frees the struct. Static UnmanagedCallersOnly thunks
 * receive the native this pointer and forward each call to the matching instance method.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using DWORD = System.UInt32;
using ULONG = System.UInt32;
using GUID_REF = System.Guid;
using static PaintDotNet.Interop.NativeHelpers;


#pragma warning disable IDE0100 // 'this' is not necessary, but allows Resharper to do proper nullable analysis

namespace PaintDotNet.DirectWrite
{
    partial struct CDWriteTextAnalysisSourceCcw
        : IDWriteTextAnalysisSource.Interface,
        IUnknown.Interface
        , TerraFX.Interop.INativeGuid
        , PaintDotNet.Interop.IComCallableWrapper<ITextAnalysisSource>
        , PaintDotNet.Interop.IComGetObject<ITextAnalysisSource>
    {
        /// <summary>
        /// Runs when the module loads, so the factory is registered before any code creates a
        /// wrapper through ComObject.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            PaintDotNet.Interop.ComObject.RegisterCcwFactory<CDWriteTextAnalysisSourceCcw, ITextAnalysisSource>(__uuidof<IDWriteTextAnalysisSource>());
        }

        /// <inheritdoc cref="PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer{T}" />
        static unsafe Guid* TerraFX.Interop.INativeGuid.NativeGuid
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<CDWriteTextAnalysisSourceCcw>();
        }

        /// <summary>
        /// These vtables are shared by every instance, and Initialize copies the pointers into each
        /// instance's fields.
        /// </summary>
        private static readonly unsafe IDWriteTextAnalysisSource.Vtbl<CDWriteTextAnalysisSourceCcw>* vtblStatic = CreateVtbl();

        private static readonly unsafe IUnknown.Vtbl<CDWriteTextAnalysisSourceCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "This is a static variable :P")]
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            // Only field addresses are taken, so x's uninitialized contents are never read;
            // dividing by 1 leaves the byte count unchanged.
            Unsafe.SkipInit(out CDWriteTextAnalysisSourceCcw x);
            return ((nint)(&x.generatedFields.vtblInternalIUnknown) - (nint)(&x)) / 1;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CDWriteTextAnalysisSourceCcw* GetThisFromInternalIUnknownThis(CDWriteTextAnalysisSourceCcw* pInternalIUnknownThis)
        {
            // Callers of the internal IUnknown pass the address of vtblInternalIUnknown as this,
            // so subtracting the offset recovers the struct's start; if that field sits 8 bytes
            // in, a pointer p maps back to p - 8.
            return (CDWriteTextAnalysisSourceCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
        }

        /// <inheritdoc cref="PaintDotNet.Interop.IComCallableWrapper{TManaged}.Initialize(IUnknown*, TManaged, bool)" />
        public unsafe HRESULT Initialize(IUnknown *pUnkOuter, ITextAnalysisSource @object, bool disposeObject)
        {
            this.generatedFields.vtbl = vtblStatic;
            this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;
            // The count starts at zero; the first InternalAddRef makes it 1, and the
            // InternalRelease that brings it back to 0 runs FinalRelease.
            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;
            // Without an aggregating outer object, pUnkOuter is the wrapper's own internal
            // IUnknown, so public IUnknown calls are delegated to it.
            if (pUnkOuter == null)
            {
                this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
            }

            try
            {
                // A normal, unpinned handle keeps the managed object reachable while native code
                // holds the wrapper; if renting it fails, the exception is tunneled and its
                // HResult returned.
                this.generatedFields.objectHandle = PaintDotNet.Runtime.GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
            }
            catch (Exception ex)
            {
                PaintDotNet.Interop.ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }

            return S_OK;
        }

        private unsafe void FinalRelease()
        {
            // Any exception while releasing buffers is rethrown as FailFastException, because
            // FinalRelease has no result through which to report a failure.
            try
            {
                this.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }

            // The managed object is disposed only when Initialize was told to own it; the cast
            // throws if the object does not implement IDisposable, and that exception also becomes
            // FailFastException.
            if (this.generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable)this.GetObject())?.Dispose();
                }
                catch (Exception ex)
                {
                    throw new FailFastException(ex);
                }
            }

            // The handle is returned only after the object has been disposed, because GetObject
            // reads through it, and FreeComObject runs last, after every field access.
            PaintDotNet.Runtime.GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
            this.generatedFields.pUnkOuter = null;
            PaintDotNet.Interop.ComObject.FreeComObject(ref this);
        }

        /// <summary>
        /// Frees up resources allocated by this object.
        /// </summary>
        private void Dispose()
        {
            // Releases the buffers last handed to DirectWrite, so pointers from earlier calls must
            // not be used after this.
            textAtPosition.Dispose();
            textBeforePosition.Dispose();
            localeName.Dispose();
        }

        /// <summary>
        /// Obtains a pointer to the instance of this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CDWriteTextAnalysisSourceCcw* GetThis()
        {
            var addr = Unsafe.AsPointer(ref this);
            return (CDWriteTextAnalysisSourceCcw*)addr;
        }

        /// <inheritdoc cref="PaintDotNet.Interop.IComCallableWrapper{TManaged}.GetObject" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITextAnalysisSource GetObject()
        {
            // Reads the object stored by Initialize through the rented handle, so this works only
            // between Initialize and FinalRelease.
            return generatedFields.objectHandle.Target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(GUID_REF* riid, void** ppvObject)
        {
            // The public IUnknown members all forward to pUnkOuter, so interface lookup and
            // lifetime are decided by the outer unknown or by the internal one.
            return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe ULONG AddRef()
        {
            return this.generatedFields.pUnkOuter->AddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe ULONG Release()
        {
            return this.generatedFields.pUnkOuter->Release();
        }

        /// <summary>
        /// Native callers reach these thunks through vtbl with the struct's address as this, and
        /// each thunk dereferences it and calls the matching instance method.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int QueryInterface(CDWriteTextAnalysisSourceCcw* pThis, System.Guid* arg1, void** arg2)
        {
            return (*pThis).QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint AddRef(CDWriteTextAnalysisSourceCcw* pThis)
        {
            return (*pThis).AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint Release(CDWriteTextAnalysisSourceCcw* pThis)
        {
            return (*pThis).Release();
        }

        /// <summary>
        /// The DWORD and ULONG aliases are both uint, so arguments pass straight through to the
        /// instance methods in IDWriteTextAnalysisSource.cs.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetTextAtPosition(CDWriteTextAnalysisSourceCcw* pThis, ULONG arg1, char**arg2, DWORD*arg3)
        {
            return (*pThis).GetTextAtPosition(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetTextBeforePosition(CDWriteTextAnalysisSourceCcw* pThis, ULONG arg1, char**arg2, DWORD*arg3)
        {
            return (*pThis).GetTextBeforePosition(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe DWRITE_READING_DIRECTION GetParagraphReadingDirection(CDWriteTextAnalysisSourceCcw* pThis)
        {
            return (*pThis).GetParagraphReadingDirection();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetLocaleName(CDWriteTextAnalysisSourceCcw* pThis, ULONG arg1, DWORD* arg2, char**arg3)
        {
            return (*pThis).GetLocaleName(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int GetNumberSubstitution(CDWriteTextAnalysisSourceCcw* pThis, ULONG arg1, DWORD*arg2, IDWriteNumberSubstitution**arg3)
        {
            return (*pThis).GetNumberSubstitution(arg1, arg2, arg3);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            // Interlocked keeps the count correct when native callers add and release references
            // from several threads.
            return (uint)Interlocked.Increment(ref generatedFields.refCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            int __refCount = Interlocked.Decrement(ref generatedFields.refCount);
            // Only the decrement that reaches exactly zero runs FinalRelease, so teardown happens
            // once per wrapper.
            if (__refCount == 0)
            {
                FinalRelease();
            }
            return (uint)__refCount;
        }

        /// <summary>
        /// These thunks receive the address of vtblInternalIUnknown instead of the struct's
        /// address, and adjust it before forwarding.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int InternalQueryInterface(CDWriteTextAnalysisSourceCcw* pInternalIUnknownThis, System.Guid* riid, void** ppvObject)
        {
            return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalAddRef(CDWriteTextAnalysisSourceCcw* pInternalIUnknownThis)
        {
            return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalRelease(CDWriteTextAnalysisSourceCcw* pInternalIUnknownThis)
        {
            return (*GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
        }

        /// <summary>
        /// vtbl comes first, so the struct's own address serves as its IDWriteTextAnalysisSource
        /// pointer, and vtblInternalIUnknown provides a second interface pointer at
        /// offsetof_vtblInternalIUnknown.
        /// </summary>
        private unsafe struct GeneratedFields
        {
            public IDWriteTextAnalysisSource.Vtbl<CDWriteTextAnalysisSourceCcw>* vtbl;
            public IUnknown.Vtbl<CDWriteTextAnalysisSourceCcw>* vtblInternalIUnknown;
            public IUnknown* pUnkOuter;
            public PaintDotNet.Runtime.GCHandleT<ITextAnalysisSource> objectHandle;
            public bool disposeObject;
            /// <summary>
            /// This is an int so Interlocked can update it, and InternalAddRef and InternalRelease
            /// cast it to uint for COM.
            /// </summary>
            public int refCount;
        }
    }
}
#pragma warning restore IDE0100
