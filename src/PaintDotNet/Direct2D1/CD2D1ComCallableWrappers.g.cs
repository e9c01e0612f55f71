using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.DirectX.DWRITE;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.Windows.CLSID;
using HRESULT = global::TerraFX.Interop.Windows.HRESULT;

namespace PaintDotNet.Direct2D1
{
    [PaintDotNet.Interop.ComCallableWrapperImpl<ID2D1RectangleGeometry, IRectangleGeometry>]
    internal unsafe partial struct CD2D1RectangleGeometryCcw
        : ID2D1RectangleGeometry.Interface,
    TerraFX.Interop.INativeGuid,
    PaintDotNet.Interop.IComCallableWrapper<IRectangleGeometry>,
    PaintDotNet.Interop.IComGetObject<IRectangleGeometry>
    {
        private GeneratedFields generatedFields;

        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1RectangleGeometryCcw>(ref this, factory);
        }

        public HRESULT GetBounds(D2D_MATRIX_3X2_F* worldTransform, D2D_RECT_F* bounds)
        {
            return CD2D1GeometryCcw.GetBoundsImpl<CD2D1RectangleGeometryCcw>(ref this, worldTransform, bounds);
        }

        public HRESULT GetWidenedBounds(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_RECT_F* bounds)
        {
            return CD2D1GeometryCcw.GetWidenedBoundsImpl<CD2D1RectangleGeometryCcw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
        }

        private HRESULT GetWidenedBounds1(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_RECT_F* bounds)
        {
            return GetWidenedBounds(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, bounds);
        }

        public HRESULT StrokeContainsPoint(D2D_POINT_2F point, float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return CD2D1GeometryCcw.StrokeContainsPointImpl<CD2D1RectangleGeometryCcw>(ref this, point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
        }

        private HRESULT StrokeContainsPoint1(D2D_POINT_2F point, float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return StrokeContainsPoint(point, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, contains);
        }

        public HRESULT FillContainsPoint(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return CD2D1GeometryCcw.FillContainsPointImpl<CD2D1RectangleGeometryCcw>(ref this, point, worldTransform, flatteningTolerance, contains);
        }

        private HRESULT FillContainsPoint1(D2D_POINT_2F point, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, BOOL* contains)
        {
            return FillContainsPoint(point, worldTransform, flatteningTolerance, contains);
        }

        public HRESULT CompareWithGeometry(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
        {
            return CD2D1GeometryCcw.CompareWithGeometryImpl<CD2D1RectangleGeometryCcw>(ref this, inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
        }

        private HRESULT CompareWithGeometry1(ID2D1Geometry* inputGeometry, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, D2D1_GEOMETRY_RELATION* relation)
        {
            return CompareWithGeometry(inputGeometry, inputGeometryTransform, flatteningTolerance, relation);
        }

        public HRESULT Simplify(D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CD2D1GeometryCcw.SimplifyImpl<CD2D1RectangleGeometryCcw>(ref this, simplificationOption, worldTransform, flatteningTolerance, geometrySink);
        }

        private HRESULT Simplify1(D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Simplify(simplificationOption, worldTransform, flatteningTolerance, geometrySink);
        }

        public HRESULT Tessellate(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
        {
            return CD2D1GeometryCcw.TessellateImpl<CD2D1RectangleGeometryCcw>(ref this, worldTransform, flatteningTolerance, tessellationSink);
        }

        private HRESULT Tessellate1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1TessellationSink* tessellationSink)
        {
            return Tessellate(worldTransform, flatteningTolerance, tessellationSink);
        }

        public HRESULT CombineWithGeometry(ID2D1Geometry* inputGeometry, D2D1_COMBINE_MODE combineMode, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CD2D1GeometryCcw.CombineWithGeometryImpl<CD2D1RectangleGeometryCcw>(ref this, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
        }

        private HRESULT CombineWithGeometry1(ID2D1Geometry* inputGeometry, D2D1_COMBINE_MODE combineMode, D2D_MATRIX_3X2_F* inputGeometryTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CombineWithGeometry(inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance, geometrySink);
        }

        public HRESULT Outline(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CD2D1GeometryCcw.OutlineImpl<CD2D1RectangleGeometryCcw>(ref this, worldTransform, flatteningTolerance, geometrySink);
        }

        private HRESULT Outline1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Outline(worldTransform, flatteningTolerance, geometrySink);
        }

        public HRESULT ComputeArea(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
        {
            return CD2D1GeometryCcw.ComputeAreaImpl<CD2D1RectangleGeometryCcw>(ref this, worldTransform, flatteningTolerance, area);
        }

        private HRESULT ComputeArea1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* area)
        {
            return ComputeArea(worldTransform, flatteningTolerance, area);
        }

        public HRESULT ComputeLength(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
        {
            return CD2D1GeometryCcw.ComputeLengthImpl<CD2D1RectangleGeometryCcw>(ref this, worldTransform, flatteningTolerance, length);
        }

        private HRESULT ComputeLength1(D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, float* length)
        {
            return ComputeLength(worldTransform, flatteningTolerance, length);
        }

        public HRESULT ComputePointAtLength(float length, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_POINT_2F* point, D2D_POINT_2F* unitTangentVector)
        {
            return CD2D1GeometryCcw.ComputePointAtLengthImpl<CD2D1RectangleGeometryCcw>(ref this, length, worldTransform, flatteningTolerance, point, unitTangentVector);
        }

        private HRESULT ComputePointAtLength1(float length, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, D2D_POINT_2F* point, D2D_POINT_2F* unitTangentVector)
        {
            return ComputePointAtLength(length, worldTransform, flatteningTolerance, point, unitTangentVector);
        }

        public HRESULT Widen(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return CD2D1GeometryCcw.WidenImpl<CD2D1RectangleGeometryCcw>(ref this, strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
        }

        private HRESULT Widen1(float strokeWidth, ID2D1StrokeStyle* strokeStyle, D2D_MATRIX_3X2_F* worldTransform, float flatteningTolerance, ID2D1SimplifiedGeometrySink* geometrySink)
        {
            return Widen(strokeWidth, strokeStyle, worldTransform, flatteningTolerance, geometrySink);
        }

        public void GetRect(D2D_RECT_F* rect)
        {
            try
            {
                PaintDotNet.Diagnostics.Validate.IsNotNull(rect, nameof(rect));
                *rect = (TerraFX.Interop.DirectX.D2D_RECT_F)PaintDotNet.Interop.CastOperators.__cast(GetObject().Rect);
            }
            catch (Exception e)
            {
                PaintDotNet.Interop.ExceptionTunnel.SetException(e);
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            InlineArray2<Guid> iids = default;
            iids[0] = __uuidof<ID2D1Geometry>();
            iids[1] = __uuidof<ID2D1Resource>();
            PaintDotNet.Interop.ComObject.RegisterCcwFactory<CD2D1RectangleGeometryCcw, IRectangleGeometry>(
                __uuidof<ID2D1RectangleGeometry>(),
                iids);
        }

        static unsafe Guid* TerraFX.Interop.INativeGuid.NativeGuid
        {
            get
            {
                return PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<CD2D1RectangleGeometryCcw>();
            }
        }

        private static readonly unsafe TerraFX.Interop.DirectX.ID2D1RectangleGeometry.Vtbl<CD2D1RectangleGeometryCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1RectangleGeometryCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        private struct GeneratedFields
        {
            public unsafe TerraFX.Interop.DirectX.ID2D1RectangleGeometry.Vtbl<CD2D1RectangleGeometryCcw>* vtbl;
            public unsafe TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1RectangleGeometryCcw>* vtblInternalIUnknown;
            public unsafe TerraFX.Interop.Windows.IUnknown* pUnkOuter;
            public PaintDotNet.Runtime.GCHandleT<IRectangleGeometry> objectHandle;
            public bool disposeObject;
            public int refCount;
        }
        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            CD2D1RectangleGeometryCcw noThis;
            Unsafe.SkipInit(out noThis);
            return (long)(nint)((byte*)&noThis.generatedFields.vtblInternalIUnknown - (byte*)&noThis);
        }
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CD2D1RectangleGeometryCcw* GetThisFromInternalIUnknownThis(CD2D1RectangleGeometryCcw* pInternalIUnknownThis)
        {
            return (CD2D1RectangleGeometryCcw*)((byte*)pInternalIUnknownThis - (long)offsetof_vtblInternalIUnknown);
        }


        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IRectangleGeometry @object, bool disposeObject)
        {
            this.generatedFields.vtbl = vtblStatic;
            this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;

            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;

            if (pUnkOuter == null)
            {
                this.generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                this.generatedFields.objectHandle = PaintDotNet.Runtime.GCHandlePool.Shared.Rent(@object, System.Runtime.InteropServices.GCHandleType.Normal);
            }
            catch (Exception e)
            {
                PaintDotNet.Interop.ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }

            return S_OK;
        }

        private unsafe void FinalRelease()
        {
            try
            {
            }
            catch (Exception e)
            {
                throw new FailFastException(e);
            }

            if (this.generatedFields.disposeObject)
            {
                try
                {
                    GetObject()?.Dispose();
                }
                catch (Exception e)
                {
                    throw new FailFastException(e);
                }
            }

            PaintDotNet.Runtime.GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, System.Runtime.InteropServices.GCHandleType.Normal);

            this.generatedFields.pUnkOuter = null;
            PaintDotNet.Interop.ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CD2D1RectangleGeometryCcw* GetThis()
        {
            return (CD2D1RectangleGeometryCcw*)Unsafe.AsPointer(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IRectangleGeometry GetObject()
        {
            return this.generatedFields.objectHandle.Target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe HRESULT QueryInterface(Guid* riid, void** ppvObject)
        {
            return this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint AddRef()
        {
            return this.generatedFields.pUnkOuter->AddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint Release()
        {
            return this.generatedFields.pUnkOuter->Release();
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int QueryInterface(CD2D1RectangleGeometryCcw* pThis, Guid* arg1, void** arg2)
        {
            return pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint AddRef(CD2D1RectangleGeometryCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint Release(CD2D1RectangleGeometryCcw* pThis)
        {
            return pThis->Release();
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetFactory(CD2D1RectangleGeometryCcw* pThis, ID2D1Factory** arg1)
        {
            pThis->GetFactory(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetBounds(CD2D1RectangleGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, D2D_RECT_F* arg2)
        {
            return pThis->GetBounds(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int GetWidenedBounds1(CD2D1RectangleGeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, D2D_RECT_F* arg5)
        {
            return pThis->GetWidenedBounds1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int StrokeContainsPoint1(CD2D1RectangleGeometryCcw* pThis, D2D_POINT_2F arg1, float arg2, ID2D1StrokeStyle* arg3, D2D_MATRIX_3X2_F* arg4, float arg5, BOOL* arg6)
        {
            return pThis->StrokeContainsPoint1(arg1, arg2, arg3, arg4, arg5, arg6);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int FillContainsPoint1(CD2D1RectangleGeometryCcw* pThis, D2D_POINT_2F arg1, D2D_MATRIX_3X2_F* arg2, float arg3, BOOL* arg4)
        {
            return pThis->FillContainsPoint1(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CompareWithGeometry1(CD2D1RectangleGeometryCcw* pThis, ID2D1Geometry* arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D1_GEOMETRY_RELATION* arg4)
        {
            return pThis->CompareWithGeometry1(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Simplify1(CD2D1RectangleGeometryCcw* pThis, D2D1_GEOMETRY_SIMPLIFICATION_OPTION arg1, D2D_MATRIX_3X2_F* arg2, float arg3, ID2D1SimplifiedGeometrySink* arg4)
        {
            return pThis->Simplify1(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Tessellate1(CD2D1RectangleGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1TessellationSink* arg3)
        {
            return pThis->Tessellate1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CombineWithGeometry1(CD2D1RectangleGeometryCcw* pThis, ID2D1Geometry* arg1, D2D1_COMBINE_MODE arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5)
        {
            return pThis->CombineWithGeometry1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Outline1(CD2D1RectangleGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, ID2D1SimplifiedGeometrySink* arg3)
        {
            return pThis->Outline1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int ComputeArea1(CD2D1RectangleGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3)
        {
            return pThis->ComputeArea1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int ComputeLength1(CD2D1RectangleGeometryCcw* pThis, D2D_MATRIX_3X2_F* arg1, float arg2, float* arg3)
        {
            return pThis->ComputeLength1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int ComputePointAtLength1(CD2D1RectangleGeometryCcw* pThis, float arg1, D2D_MATRIX_3X2_F* arg2, float arg3, D2D_POINT_2F* arg4, D2D_POINT_2F* arg5)
        {
            return pThis->ComputePointAtLength1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Widen1(CD2D1RectangleGeometryCcw* pThis, float arg1, ID2D1StrokeStyle* arg2, D2D_MATRIX_3X2_F* arg3, float arg4, ID2D1SimplifiedGeometrySink* arg5)
        {
            return pThis->Widen1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetRect(CD2D1RectangleGeometryCcw* pThis, D2D_RECT_F* arg1)
        {
            pThis->GetRect(arg1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            return unchecked((uint)Interlocked.Increment(ref this.generatedFields.refCount));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            var newRefCount = Interlocked.Decrement(ref this.generatedFields.refCount);

            if (newRefCount == 0)
            {
                FinalRelease();
            }

            return unchecked((uint)newRefCount);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe int InternalQueryInterface(CD2D1RectangleGeometryCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalAddRef(CD2D1RectangleGeometryCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalRelease(CD2D1RectangleGeometryCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }
    }
}
