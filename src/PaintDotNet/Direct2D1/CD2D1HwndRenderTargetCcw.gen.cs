#region Generated file: do not edit
using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1HwndRenderTarget, IHwndDeviceContext>]
    internal partial struct CD2D1HwndRenderTargetCcw
        : ID2D1HwndRenderTarget.Interface, INativeGuid, IComGetObject<IHwndDeviceContext>
    {
        private static readonly unsafe ID2D1HwndRenderTarget.Vtbl<CD2D1HwndRenderTargetCcw>* vtblStatic = CreateVtbl();
        private static readonly unsafe IUnknown.Vtbl<CD2D1HwndRenderTargetCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        private GeneratedFields generatedFields;

        private struct GeneratedFields
        {
            public unsafe ID2D1HwndRenderTarget.Vtbl<CD2D1HwndRenderTargetCcw>* vtbl;
            public unsafe IUnknown.Vtbl<CD2D1HwndRenderTargetCcw>* vtblInternalIUnknown;
            public unsafe IUnknown* pUnkOuter;
            public GCHandleT<IHwndDeviceContext> objectHandle;
            public bool disposeObject;
            public int refCount;
        }

        public D2D1_WINDOW_STATE CheckWindowState()
        {
            try
            {
                return (D2D1_WINDOW_STATE)GetObject().CheckWindowState();
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return D2D1_WINDOW_STATE.D2D1_WINDOW_STATE_NONE;
            }
        }

        public unsafe HRESULT Resize(D2D_SIZE_U* pixelSize)
        {
            try
            {
                Validate.IsNotNull(pixelSize, nameof(pixelSize));
                GetObject().Resize(Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(*pixelSize));
                return S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HWND GetHwnd()
        {
            try
            {
                return (HWND)GetObject().Hwnd;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return HWND.NULL;
            }
        }

        public unsafe void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1HwndRenderTargetCcw>(ref this, factory);
        }

        public unsafe HRESULT CreateBitmap(D2D_SIZE_U size, void* srcData, uint pitch, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap)
        {
            return CD2D1RenderTargetCcw.CreateBitmapImpl<CD2D1HwndRenderTargetCcw>(ref this, size, srcData, pitch, bitmapProperties, bitmap);
        }

        public unsafe HRESULT CreateBitmapFromWicBitmap(IWICBitmapSource* wicBitmapSource, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap)
        {
            return CD2D1RenderTargetCcw.CreateBitmapFromWicBitmapImpl<CD2D1HwndRenderTargetCcw>(ref this, wicBitmapSource, bitmapProperties, bitmap);
        }

        public unsafe HRESULT CreateSharedBitmap(Guid* riid, void* data, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap)
        {
            return CD2D1RenderTargetCcw.CreateSharedBitmapImpl<CD2D1HwndRenderTargetCcw>(ref this, riid, data, bitmapProperties, bitmap);
        }

        public unsafe HRESULT CreateBitmapBrush(ID2D1Bitmap* bitmap, D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1BitmapBrush** bitmapBrush)
        {
            return CD2D1RenderTargetCcw.CreateBitmapBrushImpl<CD2D1HwndRenderTargetCcw>(ref this, bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);
        }

        public unsafe HRESULT CreateSolidColorBrush(DXGI_RGBA* color, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1SolidColorBrush** solidColorBrush)
        {
            return CD2D1RenderTargetCcw.CreateSolidColorBrushImpl<CD2D1HwndRenderTargetCcw>(ref this, color, brushProperties, solidColorBrush);
        }

        public unsafe HRESULT CreateGradientStopCollection(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, ID2D1GradientStopCollection** gradientStopCollection)
        {
            return CD2D1RenderTargetCcw.CreateGradientStopCollectionImpl<CD2D1HwndRenderTargetCcw>(ref this, gradientStops, gradientStopsCount, colorInterpolationGamma, extendMode, gradientStopCollection);
        }

        public unsafe HRESULT CreateLinearGradientBrush(D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1LinearGradientBrush** linearGradientBrush)
        {
            return CD2D1RenderTargetCcw.CreateLinearGradientBrushImpl<CD2D1HwndRenderTargetCcw>(ref this, linearGradientBrushProperties, brushProperties, gradientStopCollection, linearGradientBrush);
        }

        public unsafe HRESULT CreateRadialGradientBrush(D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1RadialGradientBrush** radialGradientBrush)
        {
            return CD2D1RenderTargetCcw.CreateRadialGradientBrushImpl<CD2D1HwndRenderTargetCcw>(ref this, radialGradientBrushProperties, brushProperties, gradientStopCollection, radialGradientBrush);
        }

        public unsafe HRESULT CreateCompatibleRenderTarget(D2D_SIZE_F* desiredSize, D2D_SIZE_U* desiredPixelSize, D2D1_PIXEL_FORMAT* desiredFormat, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options, ID2D1BitmapRenderTarget** bitmapRenderTarget)
        {
            return CD2D1RenderTargetCcw.CreateCompatibleRenderTargetImpl<CD2D1HwndRenderTargetCcw>(ref this, desiredSize, desiredPixelSize, desiredFormat, options, bitmapRenderTarget);
        }

        public unsafe HRESULT CreateLayer(D2D_SIZE_F* size, ID2D1Layer** layer)
        {
            return CD2D1RenderTargetCcw.CreateLayerImpl<CD2D1HwndRenderTargetCcw>(ref this, size, layer);
        }

        public unsafe HRESULT CreateMesh(ID2D1Mesh** mesh)
        {
            return CD2D1RenderTargetCcw.CreateMeshImpl<CD2D1HwndRenderTargetCcw>(ref this, mesh);
        }

        public unsafe void DrawLine(D2D_POINT_2F point0, D2D_POINT_2F point1, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawLineImpl<CD2D1HwndRenderTargetCcw>(ref this, point0, point1, brush, strokeWidth, strokeStyle);
        }

        public unsafe void DrawRectangle(D2D_RECT_F* rect, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawRectangleImpl<CD2D1HwndRenderTargetCcw>(ref this, rect, brush, strokeWidth, strokeStyle);
        }

        public unsafe void FillRectangle(D2D_RECT_F* rect, ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillRectangleImpl<CD2D1HwndRenderTargetCcw>(ref this, rect, brush);
        }

        public unsafe void DrawRoundedRectangle(D2D1_ROUNDED_RECT* roundedRect, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawRoundedRectangleImpl<CD2D1HwndRenderTargetCcw>(ref this, roundedRect, brush, strokeWidth, strokeStyle);
        }

        public unsafe void FillRoundedRectangle(D2D1_ROUNDED_RECT* roundedRect, ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillRoundedRectangleImpl<CD2D1HwndRenderTargetCcw>(ref this, roundedRect, brush);
        }

        public unsafe void DrawEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawEllipseImpl<CD2D1HwndRenderTargetCcw>(ref this, ellipse, brush, strokeWidth, strokeStyle);
        }

        public unsafe void FillEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillEllipseImpl<CD2D1HwndRenderTargetCcw>(ref this, ellipse, brush);
        }

        public unsafe void DrawGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawGeometryImpl<CD2D1HwndRenderTargetCcw>(ref this, geometry, brush, strokeWidth, strokeStyle);
        }

        public unsafe void FillGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, ID2D1Brush* opacityBrush)
        {
            CD2D1RenderTargetCcw.FillGeometryImpl<CD2D1HwndRenderTargetCcw>(ref this, geometry, brush, opacityBrush);
        }

        public unsafe void FillMesh(ID2D1Mesh* mesh, ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillMeshImpl<CD2D1HwndRenderTargetCcw>(ref this, mesh, brush);
        }

        public unsafe void FillOpacityMask(ID2D1Bitmap* opacityMask, ID2D1Brush* brush, D2D1_OPACITY_MASK_CONTENT content, D2D_RECT_F* destinationRectangle, D2D_RECT_F* sourceRectangle)
        {
            CD2D1RenderTargetCcw.FillOpacityMaskImpl<CD2D1HwndRenderTargetCcw>(ref this, opacityMask, brush, destinationRectangle, sourceRectangle);
        }

        public unsafe void DrawBitmap(ID2D1Bitmap* bitmap, D2D_RECT_F* destinationRectangle, float opacity, D2D1_BITMAP_INTERPOLATION_MODE interpolationMode, D2D_RECT_F* sourceRectangle)
        {
            CD2D1RenderTargetCcw.DrawBitmapImpl<CD2D1HwndRenderTargetCcw>(ref this, bitmap, destinationRectangle, opacity, (D2D1_INTERPOLATION_MODE)interpolationMode, sourceRectangle, null);
        }

        public unsafe void DrawText(char* @string, uint stringLength, IDWriteTextFormat* textFormat, D2D_RECT_F* layoutRect, ID2D1Brush* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options, DWRITE_MEASURING_MODE measuringMode)
        {
            CD2D1RenderTargetCcw.DrawTextImpl<CD2D1HwndRenderTargetCcw>(ref this, @string, stringLength, textFormat, layoutRect, defaultFillBrush, options, measuringMode);
        }

        public unsafe void DrawTextLayout(D2D_POINT_2F origin, IDWriteTextLayout* textLayout, ID2D1Brush* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options)
        {
            CD2D1RenderTargetCcw.DrawTextLayoutImpl<CD2D1HwndRenderTargetCcw>(ref this, origin, textLayout, defaultFillBrush, options);
        }

        public unsafe void DrawGlyphRun(D2D_POINT_2F baselineOrigin, DWRITE_GLYPH_RUN* glyphRun, ID2D1Brush* foregroundBrush, DWRITE_MEASURING_MODE measuringMode)
        {
            CD2D1RenderTargetCcw.DrawGlyphRunImpl<CD2D1HwndRenderTargetCcw>(ref this, baselineOrigin, glyphRun, null, foregroundBrush, measuringMode);
        }

        public unsafe void SetTransform(D2D_MATRIX_3X2_F* transform)
        {
            CD2D1RenderTargetCcw.SetTransformImpl<CD2D1HwndRenderTargetCcw>(ref this, transform);
        }

        public unsafe void GetTransform(D2D_MATRIX_3X2_F* transform)
        {
            CD2D1RenderTargetCcw.GetTransformImpl<CD2D1HwndRenderTargetCcw>(ref this, transform);
        }

        public void SetAntialiasMode(D2D1_ANTIALIAS_MODE antialiasMode)
        {
            CD2D1RenderTargetCcw.SetAntialiasModeImpl<CD2D1HwndRenderTargetCcw>(ref this, antialiasMode);
        }

        public D2D1_ANTIALIAS_MODE GetAntialiasMode()
        {
            return CD2D1RenderTargetCcw.GetAntialiasModeImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public void SetTextAntialiasMode(D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
        {
            CD2D1RenderTargetCcw.SetTextAntialiasModeImpl<CD2D1HwndRenderTargetCcw>(ref this, textAntialiasMode);
        }

        public D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode()
        {
            return CD2D1RenderTargetCcw.GetTextAntialiasModeImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public unsafe void SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams)
        {
            CD2D1RenderTargetCcw.SetTextRenderingParamsImpl<CD2D1HwndRenderTargetCcw>(ref this, textRenderingParams);
        }

        public unsafe void GetTextRenderingParams(IDWriteRenderingParams** textRenderingParams)
        {
            CD2D1RenderTargetCcw.GetTextRenderingParamsImpl<CD2D1HwndRenderTargetCcw>(ref this, textRenderingParams);
        }

        public void SetTags(ulong tag1, ulong tag2)
        {
            CD2D1RenderTargetCcw.SetTagsImpl<CD2D1HwndRenderTargetCcw>(ref this, tag1, tag2);
        }

        public unsafe void GetTags(ulong* tag1, ulong* tag2)
        {
            CD2D1RenderTargetCcw.GetTagsImpl<CD2D1HwndRenderTargetCcw>(ref this, tag1, tag2);
        }

        public unsafe void PushLayer(D2D1_LAYER_PARAMETERS* layerParameters, ID2D1Layer* layer)
        {
            CD2D1RenderTargetCcw.PushLayerImpl<CD2D1HwndRenderTargetCcw>(ref this, layerParameters, layer);
        }

        public void PopLayer()
        {
            CD2D1RenderTargetCcw.PopLayerImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public unsafe HRESULT Flush(ulong* tag1, ulong* tag2)
        {
            return CD2D1RenderTargetCcw.FlushImpl<CD2D1HwndRenderTargetCcw>(ref this, tag1, tag2);
        }

        public unsafe void SaveDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
        {
            CD2D1RenderTargetCcw.SaveDrawingStateImpl<CD2D1HwndRenderTargetCcw>(ref this, drawingStateBlock);
        }

        public unsafe void RestoreDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
        {
            CD2D1RenderTargetCcw.RestoreDrawingStateImpl<CD2D1HwndRenderTargetCcw>(ref this, drawingStateBlock);
        }

        public unsafe void PushAxisAlignedClip(D2D_RECT_F* clipRect, D2D1_ANTIALIAS_MODE antialiasMode)
        {
            CD2D1RenderTargetCcw.PushAxisAlignedClipImpl<CD2D1HwndRenderTargetCcw>(ref this, clipRect, antialiasMode);
        }

        public void PopAxisAlignedClip()
        {
            CD2D1RenderTargetCcw.PopAxisAlignedClipImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public unsafe void Clear(DXGI_RGBA* clearColor)
        {
            CD2D1RenderTargetCcw.ClearImpl<CD2D1HwndRenderTargetCcw>(ref this, clearColor);
        }

        public void BeginDraw()
        {
            CD2D1RenderTargetCcw.BeginDrawImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public unsafe HRESULT EndDraw(ulong* tag1, ulong* tag2)
        {
            return CD2D1RenderTargetCcw.EndDrawImpl<CD2D1HwndRenderTargetCcw>(ref this, tag1, tag2);
        }

        public D2D1_PIXEL_FORMAT GetPixelFormat()
        {
            return CD2D1RenderTargetCcw.GetPixelFormatImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public void SetDpi(float dpiX, float dpiY)
        {
            CD2D1RenderTargetCcw.SetDpiImpl<CD2D1HwndRenderTargetCcw>(ref this, dpiX, dpiY);
        }

        public unsafe void GetDpi(float* dpiX, float* dpiY)
        {
            CD2D1RenderTargetCcw.GetDpiImpl<CD2D1HwndRenderTargetCcw>(ref this, dpiX, dpiY);
        }

        public D2D_SIZE_F GetSize()
        {
            return CD2D1RenderTargetCcw.GetSizeImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public D2D_SIZE_U GetPixelSize()
        {
            return CD2D1RenderTargetCcw.GetPixelSizeImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public uint GetMaximumBitmapSize()
        {
            return CD2D1RenderTargetCcw.GetMaximumBitmapSizeImpl<CD2D1HwndRenderTargetCcw>(ref this);
        }

        public unsafe BOOL IsSupported(D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
        {
            return CD2D1RenderTargetCcw.IsSupportedImpl<CD2D1HwndRenderTargetCcw>(ref this, renderTargetProperties);
        }

        private unsafe HRESULT CreateBitmap1(D2D_SIZE_U size, void* srcData, uint pitch, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap)
        {
            return CreateBitmap(size, srcData, pitch, bitmapProperties, bitmap);
        }

        private unsafe HRESULT CreateBitmapFromWicBitmap1(IWICBitmapSource* wicBitmapSource, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap)
        {
            return CreateBitmapFromWicBitmap(wicBitmapSource, bitmapProperties, bitmap);
        }

        private unsafe HRESULT CreateBitmapBrush2(ID2D1Bitmap* bitmap, D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1BitmapBrush** bitmapBrush)
        {
            return CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);
        }

        private unsafe HRESULT CreateSolidColorBrush1(DXGI_RGBA* color, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1SolidColorBrush** solidColorBrush)
        {
            return CreateSolidColorBrush(color, brushProperties, solidColorBrush);
        }

        private unsafe HRESULT CreateGradientStopCollection1(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, ID2D1GradientStopCollection** gradientStopCollection)
        {
            return CreateGradientStopCollection(gradientStops, gradientStopsCount, colorInterpolationGamma, extendMode, gradientStopCollection);
        }

        private unsafe HRESULT CreateLinearGradientBrush1(D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1LinearGradientBrush** linearGradientBrush)
        {
            return CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection, linearGradientBrush);
        }

        private unsafe HRESULT CreateRadialGradientBrush1(D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1RadialGradientBrush** radialGradientBrush)
        {
            return CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection, radialGradientBrush);
        }

        private unsafe HRESULT CreateCompatibleRenderTarget5(D2D_SIZE_F* desiredSize, D2D_SIZE_U* desiredPixelSize, D2D1_PIXEL_FORMAT* desiredFormat, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options, ID2D1BitmapRenderTarget** bitmapRenderTarget)
        {
            return CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredFormat, options, bitmapRenderTarget);
        }

        private unsafe HRESULT CreateLayer2(D2D_SIZE_F* size, ID2D1Layer** layer)
        {
            return CreateLayer(size, layer);
        }

        static unsafe Guid* INativeGuid.NativeGuid
        {
            get
            {
                return NativeGuidHelper.GetIIDPointer<CD2D1HwndRenderTargetCcw>();
            }
        }

        [SkipLocalsInit]
        private static unsafe long GetOffsetOfVtblInternalIUnknown()
        {
            CD2D1HwndRenderTargetCcw ccw;
            Unsafe.SkipInit(out ccw);
            return (nint)(&ccw.generatedFields.vtblInternalIUnknown) - (nint)(&ccw);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe CD2D1HwndRenderTargetCcw* GetThisFromInternalIUnknownThis(CD2D1HwndRenderTargetCcw* pInternalIUnknownThis)
        {
            return (CD2D1HwndRenderTargetCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        public unsafe HRESULT Initialize(IUnknown* pUnkOuter, IHwndDeviceContext @object, bool disposeObject)
        {
            this.generatedFields.vtbl = CD2D1HwndRenderTargetCcw.vtblStatic;
            this.generatedFields.vtblInternalIUnknown = CD2D1HwndRenderTargetCcw.vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;
            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;
            if (pUnkOuter == null)
            {
                this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
            }

            try
            {
                this.generatedFields.objectHandle = GCHandlePool.Shared.Rent<IHwndDeviceContext>(@object, GCHandleType.Normal);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }

            return S_OK;
        }

        private unsafe void FinalRelease()
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }

            if (this.generatedFields.disposeObject)
            {
                try
                {
                    (GetObject() as IDisposable)?.Dispose();
                }
                catch (Exception ex2)
                {
                    throw new FailFastException(ex2);
                }
            }

            GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
            this.generatedFields.pUnkOuter = null;
            ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe CD2D1HwndRenderTargetCcw* GetThis()
        {
            return (CD2D1HwndRenderTargetCcw*)Unsafe.AsPointer(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IHwndDeviceContext GetObject()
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

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int QueryInterface(CD2D1HwndRenderTargetCcw* pThis, Guid* arg1, void** arg2)
        {
            return pThis->QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint AddRef(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint Release(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->Release();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetFactory(CD2D1HwndRenderTargetCcw* pThis, ID2D1Factory** arg1)
        {
            pThis->GetFactory(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateBitmap1(CD2D1HwndRenderTargetCcw* pThis, D2D_SIZE_U arg1, void* arg2, uint arg3, D2D1_BITMAP_PROPERTIES* arg4, ID2D1Bitmap** arg5)
        {
            return pThis->CreateBitmap1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateBitmapFromWicBitmap1(CD2D1HwndRenderTargetCcw* pThis, IWICBitmapSource* arg1, D2D1_BITMAP_PROPERTIES* arg2, ID2D1Bitmap** arg3)
        {
            return pThis->CreateBitmapFromWicBitmap1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateSharedBitmap(CD2D1HwndRenderTargetCcw* pThis, Guid* arg1, void* arg2, D2D1_BITMAP_PROPERTIES* arg3, ID2D1Bitmap** arg4)
        {
            return pThis->CreateSharedBitmap(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateBitmapBrush2(CD2D1HwndRenderTargetCcw* pThis, ID2D1Bitmap* arg1, D2D1_BITMAP_BRUSH_PROPERTIES* arg2, D2D1_BRUSH_PROPERTIES* arg3, ID2D1BitmapBrush** arg4)
        {
            return pThis->CreateBitmapBrush2(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateSolidColorBrush1(CD2D1HwndRenderTargetCcw* pThis, DXGI_RGBA* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1SolidColorBrush** arg3)
        {
            return pThis->CreateSolidColorBrush1(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateGradientStopCollection1(CD2D1HwndRenderTargetCcw* pThis, D2D1_GRADIENT_STOP* arg1, uint arg2, D2D1_GAMMA arg3, D2D1_EXTEND_MODE arg4, ID2D1GradientStopCollection** arg5)
        {
            return pThis->CreateGradientStopCollection1(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateLinearGradientBrush1(CD2D1HwndRenderTargetCcw* pThis, D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1GradientStopCollection* arg3, ID2D1LinearGradientBrush** arg4)
        {
            return pThis->CreateLinearGradientBrush1(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateRadialGradientBrush1(CD2D1HwndRenderTargetCcw* pThis, D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1GradientStopCollection* arg3, ID2D1RadialGradientBrush** arg4)
        {
            return pThis->CreateRadialGradientBrush1(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateCompatibleRenderTarget5(CD2D1HwndRenderTargetCcw* pThis, D2D_SIZE_F* arg1, D2D_SIZE_U* arg2, D2D1_PIXEL_FORMAT* arg3, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS arg4, ID2D1BitmapRenderTarget** arg5)
        {
            return pThis->CreateCompatibleRenderTarget5(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateLayer2(CD2D1HwndRenderTargetCcw* pThis, D2D_SIZE_F* arg1, ID2D1Layer** arg2)
        {
            return pThis->CreateLayer2(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int CreateMesh(CD2D1HwndRenderTargetCcw* pThis, ID2D1Mesh** arg1)
        {
            return pThis->CreateMesh(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawLine(CD2D1HwndRenderTargetCcw* pThis, D2D_POINT_2F arg1, D2D_POINT_2F arg2, ID2D1Brush* arg3, float arg4, ID2D1StrokeStyle* arg5)
        {
            pThis->DrawLine(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawRectangle(CD2D1HwndRenderTargetCcw* pThis, D2D_RECT_F* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4)
        {
            pThis->DrawRectangle(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillRectangle(CD2D1HwndRenderTargetCcw* pThis, D2D_RECT_F* arg1, ID2D1Brush* arg2)
        {
            pThis->FillRectangle(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawRoundedRectangle(CD2D1HwndRenderTargetCcw* pThis, D2D1_ROUNDED_RECT* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4)
        {
            pThis->DrawRoundedRectangle(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillRoundedRectangle(CD2D1HwndRenderTargetCcw* pThis, D2D1_ROUNDED_RECT* arg1, ID2D1Brush* arg2)
        {
            pThis->FillRoundedRectangle(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawEllipse(CD2D1HwndRenderTargetCcw* pThis, D2D1_ELLIPSE* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4)
        {
            pThis->DrawEllipse(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillEllipse(CD2D1HwndRenderTargetCcw* pThis, D2D1_ELLIPSE* arg1, ID2D1Brush* arg2)
        {
            pThis->FillEllipse(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawGeometry(CD2D1HwndRenderTargetCcw* pThis, ID2D1Geometry* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4)
        {
            pThis->DrawGeometry(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillGeometry(CD2D1HwndRenderTargetCcw* pThis, ID2D1Geometry* arg1, ID2D1Brush* arg2, ID2D1Brush* arg3)
        {
            pThis->FillGeometry(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillMesh(CD2D1HwndRenderTargetCcw* pThis, ID2D1Mesh* arg1, ID2D1Brush* arg2)
        {
            pThis->FillMesh(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void FillOpacityMask(CD2D1HwndRenderTargetCcw* pThis, ID2D1Bitmap* arg1, ID2D1Brush* arg2, D2D1_OPACITY_MASK_CONTENT arg3, D2D_RECT_F* arg4, D2D_RECT_F* arg5)
        {
            pThis->FillOpacityMask(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawBitmap(CD2D1HwndRenderTargetCcw* pThis, ID2D1Bitmap* arg1, D2D_RECT_F* arg2, float arg3, D2D1_BITMAP_INTERPOLATION_MODE arg4, D2D_RECT_F* arg5)
        {
            pThis->DrawBitmap(arg1, arg2, arg3, arg4, arg5);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawText(CD2D1HwndRenderTargetCcw* pThis, char* arg1, uint arg2, IDWriteTextFormat* arg3, D2D_RECT_F* arg4, ID2D1Brush* arg5, D2D1_DRAW_TEXT_OPTIONS arg6, DWRITE_MEASURING_MODE arg7)
        {
            pThis->DrawText(arg1, arg2, arg3, arg4, arg5, arg6, arg7);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawTextLayout(CD2D1HwndRenderTargetCcw* pThis, D2D_POINT_2F arg1, IDWriteTextLayout* arg2, ID2D1Brush* arg3, D2D1_DRAW_TEXT_OPTIONS arg4)
        {
            pThis->DrawTextLayout(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void DrawGlyphRun(CD2D1HwndRenderTargetCcw* pThis, D2D_POINT_2F arg1, DWRITE_GLYPH_RUN* arg2, ID2D1Brush* arg3, DWRITE_MEASURING_MODE arg4)
        {
            pThis->DrawGlyphRun(arg1, arg2, arg3, arg4);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetTransform(CD2D1HwndRenderTargetCcw* pThis, D2D_MATRIX_3X2_F* arg1)
        {
            pThis->SetTransform(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetTransform(CD2D1HwndRenderTargetCcw* pThis, D2D_MATRIX_3X2_F* arg1)
        {
            pThis->GetTransform(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetAntialiasMode(CD2D1HwndRenderTargetCcw* pThis, D2D1_ANTIALIAS_MODE arg1)
        {
            pThis->SetAntialiasMode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D1_ANTIALIAS_MODE GetAntialiasMode(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetAntialiasMode();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetTextAntialiasMode(CD2D1HwndRenderTargetCcw* pThis, D2D1_TEXT_ANTIALIAS_MODE arg1)
        {
            pThis->SetTextAntialiasMode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetTextAntialiasMode();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetTextRenderingParams(CD2D1HwndRenderTargetCcw* pThis, IDWriteRenderingParams* arg1)
        {
            pThis->SetTextRenderingParams(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetTextRenderingParams(CD2D1HwndRenderTargetCcw* pThis, IDWriteRenderingParams** arg1)
        {
            pThis->GetTextRenderingParams(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetTags(CD2D1HwndRenderTargetCcw* pThis, ulong arg1, ulong arg2)
        {
            pThis->SetTags(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetTags(CD2D1HwndRenderTargetCcw* pThis, ulong* arg1, ulong* arg2)
        {
            pThis->GetTags(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void PushLayer(CD2D1HwndRenderTargetCcw* pThis, D2D1_LAYER_PARAMETERS* arg1, ID2D1Layer* arg2)
        {
            pThis->PushLayer(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void PopLayer(CD2D1HwndRenderTargetCcw* pThis)
        {
            pThis->PopLayer();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Flush(CD2D1HwndRenderTargetCcw* pThis, ulong* arg1, ulong* arg2)
        {
            return pThis->Flush(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SaveDrawingState(CD2D1HwndRenderTargetCcw* pThis, ID2D1DrawingStateBlock* arg1)
        {
            pThis->SaveDrawingState(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void RestoreDrawingState(CD2D1HwndRenderTargetCcw* pThis, ID2D1DrawingStateBlock* arg1)
        {
            pThis->RestoreDrawingState(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void PushAxisAlignedClip(CD2D1HwndRenderTargetCcw* pThis, D2D_RECT_F* arg1, D2D1_ANTIALIAS_MODE arg2)
        {
            pThis->PushAxisAlignedClip(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void PopAxisAlignedClip(CD2D1HwndRenderTargetCcw* pThis)
        {
            pThis->PopAxisAlignedClip();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void Clear(CD2D1HwndRenderTargetCcw* pThis, DXGI_RGBA* arg1)
        {
            pThis->Clear(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void BeginDraw(CD2D1HwndRenderTargetCcw* pThis)
        {
            pThis->BeginDraw();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int EndDraw(CD2D1HwndRenderTargetCcw* pThis, ulong* arg1, ulong* arg2)
        {
            return pThis->EndDraw(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D1_PIXEL_FORMAT GetPixelFormat(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetPixelFormat();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void SetDpi(CD2D1HwndRenderTargetCcw* pThis, float arg1, float arg2)
        {
            pThis->SetDpi(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void GetDpi(CD2D1HwndRenderTargetCcw* pThis, float* arg1, float* arg2)
        {
            pThis->GetDpi(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D_SIZE_F GetSize(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetSize();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D_SIZE_U GetPixelSize(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetPixelSize();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint GetMaximumBitmapSize(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->GetMaximumBitmapSize();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int IsSupported(CD2D1HwndRenderTargetCcw* pThis, D2D1_RENDER_TARGET_PROPERTIES* arg1)
        {
            return pThis->IsSupported(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe D2D1_WINDOW_STATE CheckWindowState(CD2D1HwndRenderTargetCcw* pThis)
        {
            return pThis->CheckWindowState();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int Resize(CD2D1HwndRenderTargetCcw* pThis, D2D_SIZE_U* arg1)
        {
            return pThis->Resize(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe void* GetHwnd(CD2D1HwndRenderTargetCcw* pThis)
        {
            return (void*)pThis->GetHwnd();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint InternalAddRef()
        {
            return (uint)Interlocked.Increment(ref this.generatedFields.refCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe uint InternalRelease()
        {
            int num = Interlocked.Decrement(ref this.generatedFields.refCount);
            if (num == 0)
            {
                this.FinalRelease();
            }

            return (uint)num;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe int InternalQueryInterface(CD2D1HwndRenderTargetCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalAddRef(CD2D1HwndRenderTargetCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static unsafe uint InternalRelease(CD2D1HwndRenderTargetCcw* pInternalIUnknownThis)
        {
            return GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();
        }
    }
}
#endregion
