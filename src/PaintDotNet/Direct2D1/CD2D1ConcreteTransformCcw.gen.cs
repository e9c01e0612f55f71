/*
 * Exposes a managed IConcreteTransform to native Direct2D as a COM object implementing
 * ID2D1ConcreteTransform and ID2D1TransformNode. The struct holds two vtable pointers. Calls on
 * the public one enter through static UnmanagedCallersOnly thunks and reach the managed object
 * held by a GC handle. Calls on the internal IUnknown one manage the struct's own reference count.
 * Public QueryInterface, AddRef and Release always go to pUnkOuter. Initialize must run before any
 * call, and when the internal count falls to zero FinalRelease disposes the object if asked,
 * returns the handle and frees the struct.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1ConcreteTransform, IConcreteTransform>]
    internal partial struct CD2D1ConcreteTransformCcw
        : ID2D1ConcreteTransform.Interface
        , ID2D1TransformNode.Interface
        , IUnknown.Interface
        , INativeGuid
        , IComCallableWrapper<IConcreteTransform>
        , IComGetObject<IConcreteTransform>
    {
        /// <summary>
        /// All per-instance state of the wrapper. The public thunks use the incoming interface
        /// pointer directly as the struct pointer.
        /// </summary>
        private struct GeneratedFields
        {
            /// <summary>
            /// Public vtable pointer, shared by every instance and copied from vtblStatic in
            /// Initialize.
            /// </summary>
            public unsafe ID2D1ConcreteTransform.Vtbl<CD2D1ConcreteTransformCcw>* vtbl;
            /// <summary>
            /// Vtable for the inner IUnknown. Native calls through it pass the address of this
            /// field, not of the struct, as their this pointer.
            /// </summary>
            public unsafe IUnknown.Vtbl<CD2D1ConcreteTransformCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Controlling IUnknown that receives every public QueryInterface, AddRef and Release.
            /// It is either the aggregating outer object or, when none is given, the pointer from
            /// GetInternalIUnknown. FinalRelease clears it.
            /// </summary>
            public unsafe IUnknown* pUnkOuter;
            /// <summary>
            /// Rented from GCHandlePool in Initialize and returned in FinalRelease; GetObject reads
            /// its Target.
            /// </summary>
            public GCHandleT<IConcreteTransform> objectHandle;
            /// <summary>
            /// When true, FinalRelease disposes the managed object together with the wrapper.
            /// </summary>
            public bool disposeObject;
            /// <summary>
            /// Count of the internal IUnknown only. Initialize sets it to 0, and the wrapper is
            /// freed when InternalRelease brings it back to 0.
            /// </summary>
            public int refCount;
        }

        private GeneratedFields generatedFields;

        /// <summary>
        /// Helper for <see cref="ID2D1ConcreteTransform.Vtbl{TSelf}.GetInputCount"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint GetInputCount()
        {
            // Reuses the transform-node wrapper's implementation, as ID2D1ConcreteTransform
            // extends ID2D1TransformNode.
            return CD2D1TransformNodeCcw.GetInputCountImpl(ref this);
        }

        /// <summary>
        /// Helper for <see cref="ID2D1ConcreteTransform.Vtbl{TSelf}.SetOutputBuffer"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT SetOutputBuffer(D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
        {
            return SetOutputBufferImpl(ref this, bufferPrecision, channelDepth);
        }

        /// <summary>
        /// Generic over TSelf, so any unmanaged wrapper exposing
        /// IComGetObject&lt;IConcreteTransform&gt; can call it; it needs nothing but GetObject.
        /// </summary>
        internal static HRESULT SetOutputBufferImpl<TSelf>(ref TSelf self, D2D1_BUFFER_PRECISION bufferPrecision, D2D1_CHANNEL_DEPTH channelDepth)
            where TSelf : unmanaged, IComGetObject<IConcreteTransform>
        {
            try
            {
                // The Direct2D enums are cast by number to BufferPrecision and ChannelDepth, so
                // each value passes through unchanged.
                self.GetObject().SetOutputBuffer((BufferPrecision)bufferPrecision, (ChannelDepth)channelDepth);
                return HRESULT.S_OK;
            }
            catch (Exception ex)
            {
                // Managed exceptions must not unwind into native code. The exception is stored in
                // ExceptionTunnel and its HResult is returned instead, so S_OK means the managed
                // call completed.
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        /// <summary>
        /// Helper for <see cref="ID2D1ConcreteTransform.Vtbl{TSelf}.SetCached"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetCached(BOOL isCached)
        {
            SetCachedImpl(ref this, isCached);
        }

        internal static void SetCachedImpl<TSelf>(ref TSelf self, BOOL isCached)
            where TSelf : unmanaged, IComGetObject<IConcreteTransform>
        {
            try
            {
                self.GetObject().SetCached((bool)isCached);
            }
            catch (Exception ex)
            {
                // SetCached returns nothing to native code, so a failure here is only recorded in
                // ExceptionTunnel and the caller cannot see it.
                ExceptionTunnel.SetException(ex);
            }
        }

        /// <summary>
        /// Registers this type's factory with the interop system.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            // Runs as a module initializer, so ComObject knows this factory before any code in the
            // module can ask for a wrapper.
            var iid = __uuidof<ID2D1ConcreteTransform>();
            // ID2D1TransformNode's IID is registered alongside, matching the second Direct2D
            // interface this struct implements.
            ReadOnlySpan<Guid> iidMoreDerived = [__uuidof<ID2D1TransformNode>()];
            ComObject.RegisterCcwFactory<CD2D1ConcreteTransformCcw, IConcreteTransform>(iid, iidMoreDerived);
        }

        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1ConcreteTransformCcw>();

        /// <summary>
        /// Built once per type and shared by all instances; Initialize copies these pointers into
        /// each wrapper.
        /// </summary>
        private static readonly unsafe ID2D1ConcreteTransform.Vtbl<CD2D1ConcreteTransformCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe IUnknown.Vtbl<CD2D1ConcreteTransformCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        /// <summary>
        /// Computed once and subtracted by GetThisFromInternalIUnknownThis on every internal
        /// IUnknown call.
        /// </summary>
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            CD2D1ConcreteTransformCcw comStruct;
            Unsafe.SkipInit(out comStruct);
            // Byte distance from the struct start to vtblInternalIUnknown. For example, with one
            // 8-byte vtable pointer before it, the result is 8.
            return ((byte*)&comStruct.generatedFields.vtblInternalIUnknown - (byte*)&comStruct) / sizeof(byte);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CD2D1ConcreteTransformCcw* GetThisFromInternalIUnknownThis(CD2D1ConcreteTransformCcw* pInternalIUnknownThis)
        {
            // Maps the internal-IUnknown pointer back to the wrapper. With an offset of 8, a call
            // arriving with address base+8 yields base.
            return (CD2D1ConcreteTransformCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
        }

        /// <summary>
        /// Initializes the struct. This must be called before the struct is used.
        /// </summary>
        // <COMPILER GENERATED>
        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IConcreteTransform @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;

            // With no outer object, the wrapper controls its own identity and lifetime, so public
            // IUnknown calls go to the pointer from GetInternalIUnknown.
            if ((nuint)pUnkOuter == 0)
            {
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                // Renting can throw. The vtables and outer pointer are already set at this point,
                // and the failure is reported by HRESULT after the exception is stored.
                generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }

            return HRESULT.S_OK;
        }
        // </COMPILER GENERATED>

        private unsafe void FinalRelease()
        {
            // The object is fetched while the handle is still held, before the handle goes back to
            // the pool below.
            if (generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable)GetObject())?.Dispose();
                }
                catch (Exception ex)
                {
                    // An exception from Dispose is wrapped in FailFastException and thrown instead
                    // of being returned as an HRESULT.
                    throw new FailFastException(ex);
                }
            }

            GCHandlePool.Shared.Return(ref generatedFields.objectHandle);
            generatedFields.pUnkOuter = null;
            // Frees the wrapper's own storage, so nothing in this struct may be touched after this
            // call.
            ComObject.FreeComObject(ref this);
        }

        // <COMPILER GENERATED>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private readonly unsafe CD2D1ConcreteTransformCcw* GetThis()
        {
            return (CD2D1ConcreteTransformCcw*)Unsafe.AsPointer(in this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly IConcreteTransform GetObject()
        {
            // Target of the rented handle, meaningful only between Initialize and FinalRelease.
            return generatedFields.objectHandle.Target;
        }
        // </COMPILER GENERATED>

        // <COMPILER GENERATED>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            // Delegating to pUnkOuter means an aggregating object sees every QueryInterface and
            // reference change made through this interface.
            return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly unsafe uint AddRef()
        {
            return generatedFields.pUnkOuter->AddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly unsafe uint Release()
        {
            return generatedFields.pUnkOuter->Release();
        }

        /// <summary>
        /// Native entry points: the interface pointer arrives as pThis and is used directly as the
        /// wrapper address, with HRESULT results passed back as plain ints.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int QueryInterface(CD2D1ConcreteTransformCcw* pThis, Guid* arg1, void** arg2) => (int)pThis->QueryInterface(arg1, arg2);

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint AddRef(CD2D1ConcreteTransformCcw* pThis) => pThis->AddRef();

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint Release(CD2D1ConcreteTransformCcw* pThis) => pThis->Release();

        /// <summary>
        /// Each thunk below only forwards to the matching instance helper above, which holds the
        /// exception handling.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint GetInputCount(CD2D1ConcreteTransformCcw* pThis) => pThis->GetInputCount();

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int SetOutputBuffer(CD2D1ConcreteTransformCcw* pThis, D2D1_BUFFER_PRECISION arg1, D2D1_CHANNEL_DEPTH arg2) => (int)pThis->SetOutputBuffer(arg1, arg2);

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetCached(CD2D1ConcreteTransformCcw* pThis, BOOL arg1) => pThis->SetCached(arg1);
        // </COMPILER GENERATED>

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            // <COMPILER GENERATED>
            return (uint)Interlocked.Increment(ref generatedFields.refCount);
            // </COMPILER GENERATED>
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            // <COMPILER GENERATED>
            int refCount = Interlocked.Decrement(ref generatedFields.refCount);
            // Only the call that brings the count to exactly 0 runs FinalRelease. The result is
            // the count after decrementing, so going from 1 to 0 returns 0.
            if (refCount == 0)
            {
                FinalRelease();
            }

            return (uint)refCount;
            // </COMPILER GENERATED>
        }

        // <COMPILER GENERATED>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int InternalQueryInterface(CD2D1ConcreteTransformCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

        /// <summary>
        /// Internal thunks receive the address of vtblInternalIUnknown, so each one converts it
        /// back to the wrapper pointer before calling the instance method.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalAddRef(CD2D1ConcreteTransformCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalRelease(CD2D1ConcreteTransformCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        // </COMPILER GENERATED>
    }
}
