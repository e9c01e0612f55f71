/*
 * Exposes a managed ISvgPathData object to native Direct2D callers as a COM object answering for
 * ID2D1SvgPathData, ID2D1SvgAttribute, ID2D1Resource and IUnknown. Native calls arrive through the
 * static UnmanagedCallersOnly thunks listed in the shared vtable. The thunks forward to instance
 * methods that turn raw pointers and counts into spans and checked ints, call the managed object
 * held through a GC handle, and convert any exception into an HRESULT after storing it with
 * ExceptionTunnel. Public QueryInterface, AddRef and Release all go through pUnkOuter, which
 * Initialize points at the struct's own internal IUnknown when no outer object is given.
 * Initialize must run before any other member, because it sets both vtable pointers and the
 * handle.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using Systrace = PaintDotNet.Diagnostics.Systrace;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [ComCallableWrapperImpl<ID2D1SvgPathData, ISvgPathData>]
    unsafe internal partial struct CD2D1SvgPathDataCcw
        : ID2D1SvgPathData.Interface,
          ID2D1SvgAttribute.Interface,
          ID2D1Resource.Interface,
          IUnknown.Interface,
          INativeGuid,
          IComCallableWrapper<ISvgPathData>,
          IComGetObject<ISvgPathData>
    {
        /// <summary>
        /// The struct's address doubles as the COM interface pointer, so the vtbl field inside this
        /// struct must stay at offset zero for native callers to find the vtable.
        /// </summary>
        private GeneratedFields generatedFields;

        public unsafe void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgPathDataCcw>(ref this, factory);
        }

        public unsafe void GetElement(ID2D1SvgElement** element)
        {
            CD2D1SvgAttributeCcw.GetElementImpl<CD2D1SvgPathDataCcw>(ref this, element);
        }

        public unsafe HRESULT Clone(ID2D1SvgAttribute** attribute)
        {
            return CD2D1SvgAttributeCcw.CloneImpl<CD2D1SvgPathDataCcw>(ref this, attribute);
        }

        public HRESULT RemoveSegmentDataAtEnd(uint dataCount)
        {
            try
            {
                // A count above int.MaxValue, such as 0x80000000, makes the checked cast throw
                // OverflowException, which the catch turns into that exception's HResult.
                GetObject().RemoveSegmentDataAtEnd(checked((int)dataCount));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public unsafe HRESULT UpdateSegmentData(float* data, uint dataCount, uint startIndex)
        {
            try
            {
                // The pointer is checked only when elements are requested, so a null pointer with
                // a zero count is accepted and becomes an empty span.
                if (dataCount != 0u)
                {
                    Validate.IsNotNull(data);
                }

                // The span reads straight from the caller's buffer for the length of this call;
                // startIndex goes through the same checked conversion as the count.
                GetObject().UpdateSegmentData(new ReadOnlySpan<float>(data, checked((int)dataCount)), checked((int)startIndex));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public unsafe HRESULT GetSegmentData(float* data, uint dataCount, uint startIndex)
        {
            try
            {
                if (dataCount != 0u)
                {
                    Validate.IsNotNull(data);
                }

                // The managed object writes its results directly into the caller-supplied buffer
                // through this span.
                GetObject().GetSegmentData(new Span<float>(data, checked((int)dataCount)), checked((int)startIndex));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public uint GetSegmentDataCount()
        {
            try
            {
                // The native signature returns a count rather than an HRESULT, so a failure,
                // including a negative count rejected by the checked cast, is reported as 0 with
                // the exception left in ExceptionTunnel.
                return checked((uint)GetObject().SegmentDataCount);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return 0;
            }
        }

        public HRESULT RemoveCommandsAtEnd(uint commandsCount)
        {
            try
            {
                GetObject().RemoveCommandsAtEnd(checked((int)commandsCount));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public unsafe HRESULT UpdateCommands(D2D1_SVG_PATH_COMMAND* commands, uint commandsCount, uint startIndex)
        {
            try
            {
                if (commandsCount != 0u)
                {
                    Validate.IsNotNull(commands);
                }

                // The caller's D2D1_SVG_PATH_COMMAND array is read in place as SvgPathCommand
                // elements, so the two types must have the same size for commandsCount to cover
                // the right bytes.
                GetObject().UpdateCommands(new ReadOnlySpan<SvgPathCommand>(commands, checked((int)commandsCount)), checked((int)startIndex));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public unsafe HRESULT GetCommands(D2D1_SVG_PATH_COMMAND* commands, uint commandsCount, uint startIndex)
        {
            try
            {
                if (commandsCount != 0u)
                {
                    Validate.IsNotNull(commands);
                }

                // As in UpdateCommands, the native command buffer is viewed as SvgPathCommand
                // elements and filled in place.
                GetObject().GetCommands(new Span<SvgPathCommand>(commands, checked((int)commandsCount)), checked((int)startIndex));
                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public uint GetCommandsCount()
        {
            try
            {
                return checked((uint)GetObject().CommandsCount);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return 0;
            }
        }

        public unsafe HRESULT CreatePathGeometry(D2D1_FILL_MODE fillMode, ID2D1PathGeometry1** pathGeometry)
        {
            try
            {
                // The out parameter is cleared before any work, so a caller sees null if a later
                // step throws.
                Validate.IsNotNull(pathGeometry, "pathGeometry");
                *pathGeometry = null;

                // The wrapper is disposed when the block ends, whether or not GetIUnknown
                // succeeds; a failed HRESULT from GetIUnknown is raised by ThrowOnError so the
                // catch below reports it.
                using var pathGeometryWrapper = GetObject().CreatePathGeometry((FillMode)fillMode);
                pathGeometryWrapper.GetIUnknown<ID2D1PathGeometry1>(pathGeometry).ThrowOnError();
                return S.S_OK;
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
            // The primary IID and the two base-interface IIDs are registered together, so one
            // factory serves queries for any of the three.
            var iid = Windows.__uuidof<ID2D1SvgPathData>();
            ReadOnlySpan<Guid> additionalInterfaceIIds = [Windows.__uuidof<ID2D1SvgAttribute>(), Windows.__uuidof<ID2D1Resource>()];
            ComObject.RegisterCcwFactory<CD2D1SvgPathDataCcw, ISvgPathData>(iid, additionalInterfaceIIds);
        }

        static unsafe Guid* INativeGuid.NativeGuid
        {
            get
            {
                return NativeGuidHelper.GetIIDPointer<CD2D1SvgPathDataCcw>();
            }
        }

        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            Unsafe.SkipInit(out CD2D1SvgPathDataCcw instance);
            // Only addresses are taken from the uninitialized local and its contents are never
            // read; the difference is the byte offset of the internal vtable field. With an 8-byte
            // vtbl pointer ahead of it, the result is 8.
            return ((nint)(&instance.generatedFields.vtblInternalIUnknown) - (nint)(&instance)) / 1;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static CD2D1SvgPathDataCcw* GetThisFromInternalIUnknownThis(CD2D1SvgPathDataCcw* pInternalIUnknownThis)
        {
            // Native code calls the internal IUnknown with the address of vtblInternalIUnknown, so
            // subtracting the stored offset recovers the struct start; for example 0x1008 minus 8
            // gives 0x1000.
            return (CD2D1SvgPathDataCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        /// <summary>
        /// The reference count starts at 0, so the caller must take the first reference through the
        /// internal AddRef.
        /// </summary>
        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, ISvgPathData @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;

            if (pUnkOuter == null)
            {
                // With no outer object, the instance acts as its own outer, so public AddRef and
                // Release end up in InternalAddRef and InternalRelease.
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                // If renting the handle throws, the vtables are already set but no object is held,
                // and the failure HRESULT is returned.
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

            // The managed object is disposed only when this wrapper was given ownership; a
            // throwing Dispose fails fast because a release call cannot report an error.
            if (generatedFields.disposeObject)
            {
                try
                {
                    GetObject()?.Dispose();
                }
                catch (Exception ex)
                {
                    throw new FailFastException(ex);
                }
            }

            // The handle goes back to the pool only after Dispose, since GetObject reads through
            // it.
            GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
            generatedFields.pUnkOuter = null;
            // This runs last, after every field this method needs has been read.
            this.FreeComObject();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CD2D1SvgPathDataCcw* GetThis()
        {
            return (CD2D1SvgPathDataCcw*)Unsafe.AsPointer(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgPathData GetObject()
        {
            return generatedFields.objectHandle.Target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            // Identity and lifetime are delegated to the outer object; for an instance with no
            // outer object, that is this struct's own internal IUnknown.
            return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint AddRef()
        {
            return generatedFields.pUnkOuter->AddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint Release()
        {
            return generatedFields.pUnkOuter->Release();
        }

        /// <summary>
        /// Each thunk below is a native vtable entry whose first argument is the interface pointer;
        /// HRESULTs are passed back as int for the unmanaged signature.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int QueryInterface(CD2D1SvgPathDataCcw* pThis, Guid* arg1, void** arg2)
        {
            return (int)pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static uint AddRef(CD2D1SvgPathDataCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static uint Release(CD2D1SvgPathDataCcw* pThis)
        {
            return pThis->Release();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static void GetFactory(CD2D1SvgPathDataCcw* pThis, ID2D1Factory** arg1)
        {
            pThis->GetFactory(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static void GetElement(CD2D1SvgPathDataCcw* pThis, ID2D1SvgElement** arg1)
        {
            pThis->GetElement(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int Clone(CD2D1SvgPathDataCcw* pThis, ID2D1SvgAttribute** arg1)
        {
            return (int)pThis->Clone(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int RemoveSegmentDataAtEnd(CD2D1SvgPathDataCcw* pThis, uint arg1)
        {
            return (int)pThis->RemoveSegmentDataAtEnd(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int UpdateSegmentData(CD2D1SvgPathDataCcw* pThis, float* arg1, uint arg2, uint arg3)
        {
            return (int)pThis->UpdateSegmentData(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int GetSegmentData(CD2D1SvgPathDataCcw* pThis, float* arg1, uint arg2, uint arg3)
        {
            return (int)pThis->GetSegmentData(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static uint GetSegmentDataCount(CD2D1SvgPathDataCcw* pThis)
        {
            return pThis->GetSegmentDataCount();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int RemoveCommandsAtEnd(CD2D1SvgPathDataCcw* pThis, uint arg1)
        {
            return (int)pThis->RemoveCommandsAtEnd(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int UpdateCommands(CD2D1SvgPathDataCcw* pThis, D2D1_SVG_PATH_COMMAND* arg1, uint arg2, uint arg3)
        {
            return (int)pThis->UpdateCommands(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int GetCommands(CD2D1SvgPathDataCcw* pThis, D2D1_SVG_PATH_COMMAND* arg1, uint arg2, uint arg3)
        {
            return (int)pThis->GetCommands(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static uint GetCommandsCount(CD2D1SvgPathDataCcw* pThis)
        {
            return pThis->GetCommandsCount();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private unsafe static int CreatePathGeometry(CD2D1SvgPathDataCcw* pThis, D2D1_FILL_MODE arg1, ID2D1PathGeometry1** arg2)
        {
            return (int)pThis->CreatePathGeometry(arg1, arg2);
        }

        #region Component reference counting

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            // Interlocked keeps the count consistent when AddRef and Release arrive from different
            // threads.
            int newRefCount = Interlocked.Increment(ref generatedFields.refCount);
            return (uint)newRefCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
            // Only the decrement that reaches exactly zero runs FinalRelease, so teardown happens
            // once; the returned value comes from the local, not from the freed fields.
            if (newRefCount == 0)
            {
                FinalRelease();
            }
            return (uint)newRefCount;
        }

        #endregion

        #region IUnknownInternal implementation

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe int InternalQueryInterface(CD2D1SvgPathDataCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            // Unlike the public thunks, these receive the address of the internal vtable field and
            // must adjust it before touching the instance.
            return (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalAddRef(CD2D1SvgPathDataCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static unsafe uint InternalRelease(CD2D1SvgPathDataCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }

        #endregion

        /// <summary>
        /// The vtables and the field offset are built once per type and shared by every instance;
        /// Initialize copies these pointers into each new struct.
        /// </summary>
        private static readonly unsafe ID2D1SvgPathData.Vtbl<CD2D1SvgPathDataCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe IUnknown.Vtbl<CD2D1SvgPathDataCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        private struct GeneratedFields
        {
            /// <summary>
            /// Primary vtable used by every interface this struct answers for.
            /// </summary>
            public unsafe ID2D1SvgPathData.Vtbl<CD2D1SvgPathDataCcw>* vtbl;
            /// <summary>
            /// Second vtable whose field address serves as the internal IUnknown pointer.
            /// </summary>
            public unsafe IUnknown.Vtbl<CD2D1SvgPathDataCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of all public IUnknown calls; set to null in FinalRelease.
            /// </summary>
            public unsafe IUnknown* pUnkOuter;
            /// <summary>
            /// Pooled handle that keeps the managed object reachable while native code holds the
            /// wrapper.
            /// </summary>
            public GCHandleT<ISvgPathData> objectHandle;
            /// <summary>
            /// Set by Initialize; decides whether FinalRelease disposes the managed object.
            /// </summary>
            public bool disposeObject;
            /// <summary>
            /// Starts at 0 in Initialize and is changed only through Interlocked operations.
            /// </summary>
            public int refCount;
        }
    }
}
