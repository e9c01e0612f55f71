/*
 * Exposes a managed ISimplifiedGeometrySink to native Direct2D as an ID2D1SimplifiedGeometrySink
 * COM object laid out in a struct. Native calls enter through the static UnmanagedCallersOnly
 * thunks, pass to the instance methods, then to the generic Impl methods, which convert the native
 * arguments and call the managed sink held through a GC handle. The void sink callbacks cannot
 * return failures, so the first exception is stored and later callbacks are skipped until Close
 * reports it as an HRESULT. Public IUnknown calls go to pUnkOuter, which is either an aggregating
 * outer object or this struct's own internal IUnknown, whose reference count triggers FinalRelease
 * on reaching zero. Initialize must run before any other member is used.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1SimplifiedGeometrySink, ISimplifiedGeometrySink>]
    internal unsafe partial struct CD2D1SimplifiedGeometrySinkCcw
        : ID2D1SimplifiedGeometrySink.Interface,
          IUnknown.Interface,
          INativeGuid,
          IComCallableWrapperHR<ISimplifiedGeometrySink>,
          IComCallableWrapper<ISimplifiedGeometrySink>,
          IComGetObject<ISimplifiedGeometrySink>,
          IComGetObjectHR<ISimplifiedGeometrySink>
    {
        /// <summary>
        /// One vtable shared by every instance, built once when the type is initialized.
        /// </summary>
        private static readonly ID2D1SimplifiedGeometrySink.Vtbl<CD2D1SimplifiedGeometrySinkCcw>* vtblStatic = CreateVtbl();
        /// <summary>
        /// Vtable for the separate internal IUnknown identity, which owns the real reference count.
        /// </summary>
        private static readonly IUnknown.Vtbl<CD2D1SimplifiedGeometrySinkCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        /// <summary>
        /// Byte offset of vtblInternalIUnknown inside the struct, computed once and used to turn an
        /// internal IUnknown pointer back into the struct's address.
        /// </summary>
        private static readonly nint offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        [StructLayout(LayoutKind.Sequential)]
        private partial struct GeneratedFields
        {
            /// <summary>
            /// Kept first so that the struct's address is itself a valid
            /// ID2D1SimplifiedGeometrySink pointer whose first word is the vtable.
            /// </summary>
            public ID2D1SimplifiedGeometrySink.Vtbl<CD2D1SimplifiedGeometrySinkCcw>* vtbl;
            /// <summary>
            /// The address of this field is the internal IUnknown pointer handed out when the
            /// object is not aggregated.
            /// </summary>
            public IUnknown.Vtbl<CD2D1SimplifiedGeometrySinkCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Target of all public QueryInterface, AddRef and Release calls; Initialize never
            /// leaves it null.
            /// </summary>
            public IUnknown* pUnkOuter;
            /// <summary>
            /// Keeps the managed sink alive while native code holds the object, and is how
            /// GetObject reaches it.
            /// </summary>
            public GCHandleT<ISimplifiedGeometrySink> objectHandle;
            /// <summary>
            /// When true, FinalRelease disposes the managed sink as well.
            /// </summary>
            public bool disposeObject;
            /// <summary>
            /// Count for the internal IUnknown only; Initialize sets it to 0, so the caller must
            /// AddRef before handing the object out.
            /// </summary>
            public int refCount;
        }

        private GeneratedFields generatedFields;

        /// <summary>
        /// Holds the first exception thrown by a void sink callback until Close reports it.
        /// </summary>
        private ExceptionHandle exception;

        public Exception? Exception
        {
            get => exception.Value;
            // A non-null value is also sent to ExceptionTunnel right away; assigning null only
            // clears the stored exception.
            set
            {
                exception.Value = value;
                if (value is { })
                {
                    ExceptionTunnel.SetException(value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddBeziers(D2D1_BEZIER_SEGMENT* pBeziers, uint beziersCount) => AddBeziersImpl(ref this, pBeziers, beziersCount);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void AddBeziersImpl<TSelf>(ref TSelf self, D2D1_BEZIER_SEGMENT* pBeziers, uint beziersCount)
            where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            // After a failure, later callbacks are dropped, so the managed sink stops receiving
            // geometry that would build on a broken state.
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                // The span covers native memory that is only valid during this call. The uint
                // count is cast unchecked, so a count above int.MaxValue becomes negative and the
                // span constructor throws, which is caught below.
                self.GetObject().AddBeziers(new ReadOnlySpan<BezierSegment>(pBeziers, (int)beziersCount));
            }
            catch (Exception ex)
            {
                // The exception is stored instead of thrown because this runs under an
                // UnmanagedCallersOnly entry point, where an escaping exception would terminate
                // the process.
                self.Exception = ex;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddLines(D2D_POINT_2F* pPoints, uint pointsCount) => AddLinesImpl(ref this, pPoints, pointsCount);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void AddLinesImpl<TSelf>(ref TSelf self, D2D_POINT_2F* pPoints, uint pointsCount)
            where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                self.GetObject().AddLines(new ReadOnlySpan<Point2Float>(pPoints, (int)pointsCount));
            }
            catch (Exception ex)
            {
                self.Exception = ex;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void BeginFigure(D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin) => BeginFigureImpl(ref this, startPoint, figureBegin);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void BeginFigureImpl<TSelf>(ref TSelf self, D2D_POINT_2F startPoint, D2D1_FIGURE_BEGIN figureBegin)
            where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                // BitCast reinterprets the point's bits and needs both types to be the same size.
                // The enum cast keeps the numeric value.
                self.GetObject().BeginFigure(Unsafe.BitCast<D2D_POINT_2F, Point2Float>(startPoint), (FigureBegin)figureBegin);
            }
            catch (Exception ex)
            {
                self.Exception = ex;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT Close() => CloseImpl(ref this);

        internal static HRESULT CloseImpl<TSelf>(ref TSelf self)
            where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            // A stored exception is reported instead of calling the managed Close. It is sent to
            // the tunnel again and then cleared, so the wrapper no longer carries it.
            if (self.Exception is { } exception)
            {
                ExceptionTunnel.SetException(exception);
                self.Exception = null;
                return exception.HResult;
            }

            try
            {
                // Reached only when no callback failed, so the managed Close sees a complete
                // figure sequence.
                self.GetObject().Close();
                return S.S_OK;
            }
            catch (Exception ex)
            {
                // Close can return a failure code, so its own exception is tunnelled and returned
                // directly rather than stored.
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void EndFigure(D2D1_FIGURE_END figureEnd) => EndFigureImpl(ref this, figureEnd);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void EndFigureImpl<TSelf>(ref TSelf self, D2D1_FIGURE_END figureEnd)
                where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                self.GetObject().EndFigure((FigureEnd)figureEnd);
            }
            catch (Exception ex)
            {
                self.Exception = ex;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetFillMode(D2D1_FILL_MODE fillMode) => SetFillModeImpl(ref this, fillMode);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void SetFillModeImpl<TSelf>(ref TSelf self, D2D1_FILL_MODE fillMode)
                where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                self.GetObject().SetFillMode((FillMode)fillMode);
            }
            catch (Exception ex)
            {
                self.Exception = ex;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetSegmentFlags(D2D1_PATH_SEGMENT vertexFlags) => SetSegmentFlagsImpl(ref this, vertexFlags);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void SetSegmentFlagsImpl<TSelf>(ref TSelf self, D2D1_PATH_SEGMENT vertexFlags)
                where TSelf : IComGetObjectHR<ISimplifiedGeometrySink>
        {
            if (self.Exception is { })
            {
                return;
            }

            try
            {
                // SetSegmentFlags maps to the managed SetSegmentOptions; the flag bits keep their
                // numeric values.
                self.GetObject().SetSegmentOptions((PathSegmentOptions)vertexFlags);
            }
            catch (Exception ex)
            {
                self.Exception = ex;
            }
        }

        /// <summary>
        /// Runs when the module loads and registers the factory under the native interface IID, so
        /// wrapping an ISimplifiedGeometrySink can find this type.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CD2D1SimplifiedGeometrySinkCcw, ISimplifiedGeometrySink>(
                (Guid)TerraFX.Interop.Windows.Windows.__uuidof<ID2D1SimplifiedGeometrySink>(),
                []);
        }

        /// <summary>
        /// Supplies the IID pointer for this wrapper type through NativeGuidHelper.
        /// </summary>
        static unsafe Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1SimplifiedGeometrySinkCcw>();

        [SkipLocalsInit]
        private static unsafe nint GetOffsetOfVtblInternalIUnknown()
        {
            // Only addresses within the local are used, so its contents can stay uninitialized.
            CD2D1SimplifiedGeometrySinkCcw t;

            Unsafe.SkipInit(out t);

            return (nint)(&t.generatedFields.vtblInternalIUnknown) - (nint)(&t);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static CD2D1SimplifiedGeometrySinkCcw* GetThisFromInternalIUnknownThis(CD2D1SimplifiedGeometrySinkCcw* pInternalIUnknownThis)
        {
            // The pointer points at vtblInternalIUnknown, so subtracting its offset gives the
            // struct start. For example, on 64-bit the field follows one 8-byte pointer, so the
            // offset is 8 and 0x1008 maps back to 0x1000.
            return (CD2D1SimplifiedGeometrySinkCcw*)((nint)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);
        }

        /// <summary>
        /// With no outer object, pUnkOuter is set to the internal IUnknown, so public AddRef and
        /// Release change this object's own refCount. If renting the handle fails, the exception is
        /// tunnelled and its HRESULT returned.
        /// </summary>
        public HRESULT Initialize(IUnknown* pUnkOuter, ISimplifiedGeometrySink @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;

            if (pUnkOuter == null)
            {
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }

            return S.S_OK;
        }
        /// <summary>
        /// Runs once, when refCount drops to zero. Any failure here calls FailFast, because the
        /// object can no longer report errors to a caller.
        /// </summary>
        private void FinalRelease()
        {
            try
            {
                Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }

            // The sink is read through the handle, so this step must come before the handle is
            // returned to the pool.
            if (generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable)GetObject())?.Dispose();
                }
                catch (Exception ex)
                {
                    throw new FailFastException(ex);
                }
            }

            // The handle goes back to the shared pool, after which GetObject may no longer be
            // used.
            GCHandlePool.Shared.Return(ref generatedFields.objectHandle, GCHandleType.Normal);
            generatedFields.pUnkOuter = null;
            // Called last, after every field has been read for the last time.
            ComObject.FreeComObject(ref this);
        }
        /// <summary>
        /// Releases the stored exception holder.
        /// </summary>
        private void Dispose()
        {
            exception.Dispose();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private CD2D1SimplifiedGeometrySinkCcw* GetThis() => (CD2D1SimplifiedGeometrySinkCcw*)Unsafe.AsPointer(ref this);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISimplifiedGeometrySink GetObject()
        {
            // Returns the managed sink that Initialize stored in the pooled handle.
            return generatedFields.objectHandle.Target;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            // Interface queries go through the controlling IUnknown, so aggregation gives one
            // identity for all interfaces.
            return generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef()
        {
            // Forwarded so that the count lives in one place, the outer object or the internal
            // IUnknown.
            return generatedFields.pUnkOuter->AddRef();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint Release()
        {
            return generatedFields.pUnkOuter->Release();
        }

        /// <summary>
        /// Native vtable entry points. pThis is the interface pointer, which equals the struct's
        /// address because vtbl is its first field.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int QueryInterface(CD2D1SimplifiedGeometrySinkCcw* pThis, Guid* arg1, void** arg2)
        {
            return pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint AddRef(CD2D1SimplifiedGeometrySinkCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint Release(CD2D1SimplifiedGeometrySinkCcw* pThis)
        {
            return pThis->Release();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void SetFillMode(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D1_FILL_MODE arg1)
        {
            pThis->SetFillMode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void SetSegmentFlags(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D1_PATH_SEGMENT arg1)
        {
            pThis->SetSegmentFlags(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void BeginFigure(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D_POINT_2F arg1, D2D1_FIGURE_BEGIN arg2)
        {
            pThis->BeginFigure(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void AddLines(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D_POINT_2F* arg1, uint arg2)
        {
            pThis->AddLines(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void AddBeziers(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D1_BEZIER_SEGMENT* arg1, uint arg2)
        {
            pThis->AddBeziers(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static void EndFigure(CD2D1SimplifiedGeometrySinkCcw* pThis, D2D1_FIGURE_END arg1)
        {
            pThis->EndFigure(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int Close(CD2D1SimplifiedGeometrySinkCcw* pThis)
        {
            return pThis->Close();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            // Interlocked keeps concurrent AddRef and Release calls from losing updates. The
            // unchecked cast gives the uint that COM expects.
            return unchecked((uint)Interlocked.Increment(ref generatedFields.refCount));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            // Only the call that moves the count from 1 to 0 runs FinalRelease. For example, a
            // count of 1 decrements to 0, the object is released, and 0 is returned.
            var refCount = Interlocked.Decrement(ref generatedFields.refCount);

            if (refCount == 0)
            {
                FinalRelease();
            }

            return unchecked((uint)refCount);
        }

        /// <summary>
        /// These entries receive the address of vtblInternalIUnknown rather than the struct start,
        /// so each one adjusts the pointer before calling the instance method.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static int InternalQueryInterface(CD2D1SimplifiedGeometrySinkCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint InternalAddRef(CD2D1SimplifiedGeometrySinkCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
        private static uint InternalRelease(CD2D1SimplifiedGeometrySinkCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }
    }
}
