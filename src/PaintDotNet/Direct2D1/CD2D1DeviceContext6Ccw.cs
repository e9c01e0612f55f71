/*
 * Exposes a managed IDeviceContext to native code as a Direct2D ID2D1DeviceContext6 COM object,
 * implemented as a struct that fills the native interface. The ID2D1Resource and ID2D1RenderTarget
 * members forward, with this struct as the generic argument and a reference to this instance, to
 * shared helpers in CD2D1ResourceCcw and CD2D1RenderTargetCcw, while the device-context members
 * are translated here. A translated member usually validates native pointers, clears its out
 * pointer, wraps incoming COM pointers with ComObjectRef.CreateRef, calls the matching method on
 * the object returned by GetObject(), and writes the result back through ComObject.GetIUnknown. In
 * every member with its own try block, an exception is stored in ExceptionTunnel; HRESULT members
 * return its HResult, and void or value-returning members return nothing or a fallback value. A
 * module initializer registers the wrapper factory for ID2D1DeviceContext6 and the interfaces it
 * inherits.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
// using PaintDotNet.Graphics.Text; (no such namespace: it would hide System.Drawing.Graphics in the PaintDotNet namespaces)
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using D2D = TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1
{
    // NOTE: No ID2D1DeviceContext7 APIs are currently surfaced.
    [ComCallableWrapperImpl<ID2D1DeviceContext6, IDeviceContext>]
    internal unsafe partial struct CD2D1DeviceContext6Ccw
        : ID2D1DeviceContext6.Interface
        , IComCallableWrapper<IDeviceContext>
        , IComGetObject<IDeviceContext>
    {
        /// <summary>
        /// This wrapper exposes a managed IDeviceContext as a native ID2D1DeviceContext6. This
        /// method and the other render-target members forward to the shared implementations in
        /// CD2D1ResourceCcw and CD2D1RenderTargetCcw. Those take this wrapper type as a generic
        /// argument, so every wrapper type shares the same logic.
        /// </summary>
        public void GetFactory(
            D2D.ID2D1Factory** factory)
        {
            // ref this hands the shared helper a reference to this wrapper instance rather than a
            // copy of the struct, and every forwarding member in this struct passes it the same
            // way.
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1DeviceContext6Ccw>(ref this, factory);
        }

        /// <summary>
        /// This is the render-target overload of CreateBitmap. C# tells it apart from the
        /// device-context overload by its D2D1_BITMAP_PROPERTIES parameter and its ID2D1Bitmap out
        /// type, which match two separate slots of the native interface.
        /// </summary>
        public HRESULT CreateBitmap(
            D2D_SIZE_U size,
            void* srcData,
            uint pitch,
            D2D1_BITMAP_PROPERTIES* bitmapProperties,
            ID2D1Bitmap** bitmap)
        {
            // This overload takes the older bitmap properties. The overload that takes
            // D2D1_BITMAP_PROPERTIES1 is implemented locally further down.
            return CD2D1RenderTargetCcw.CreateBitmapImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                size,
                srcData,
                pitch,
                bitmapProperties,
                bitmap);
        }

        /// <summary>
        /// The properties and the out pointer use the older render-target types. The device-context
        /// overload further down takes D2D1_BITMAP_PROPERTIES1, is implemented locally and accepts
        /// null properties.
        /// </summary>
        public HRESULT CreateBitmapFromWicBitmap(
            IWICBitmapSource* wicBitmapSource,
            D2D1_BITMAP_PROPERTIES* bitmapProperties,
            ID2D1Bitmap** bitmap)
        {
            return CD2D1RenderTargetCcw.CreateBitmapFromWicBitmapImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                wicBitmapSource,
                bitmapProperties,
                bitmap);
        }

        /// <summary>
        /// riid and data are forwarded untouched, so any check on them is made inside the shared
        /// helper, not here.
        /// </summary>
        public HRESULT CreateSharedBitmap(
            Guid* riid,
            void* data,
            D2D1_BITMAP_PROPERTIES* bitmapProperties,
            ID2D1Bitmap** bitmap)
        {
            return CD2D1RenderTargetCcw.CreateSharedBitmapImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                riid,
                data,
                bitmapProperties,
                bitmap);
        }

        /// <summary>
        /// This is the render-target bitmap brush. The ID2D1BitmapBrush1 overload further down
        /// takes D2D1_BITMAP_BRUSH_PROPERTIES1 and calls the managed context directly.
        /// </summary>
        public HRESULT CreateBitmapBrush(
            ID2D1Bitmap* bitmap,
            D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1BitmapBrush** bitmapBrush)
        {
            return CD2D1RenderTargetCcw.CreateBitmapBrushImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                bitmap,
                bitmapBrushProperties,
                brushProperties,
                bitmapBrush);
        }

        /// <summary>
        /// color and brushProperties are forwarded as pointers. Neither is read in this method.
        /// </summary>
        public HRESULT CreateSolidColorBrush(
            DXGI_RGBA* color,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1SolidColorBrush** solidColorBrush)
        {
            return CD2D1RenderTargetCcw.CreateSolidColorBrushImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                color,
                brushProperties,
                solidColorBrush);
        }

        /// <summary>
        /// This is the gamma-based render-target version. The device-context overload further down
        /// takes pre- and post-interpolation color spaces, a buffer precision and a color
        /// interpolation mode in place of the gamma.
        /// </summary>
        public HRESULT CreateGradientStopCollection(
            D2D1_GRADIENT_STOP* gradientStops,
            uint gradientStopsCount,
            D2D1_GAMMA colorInterpolationGamma,
            D2D1_EXTEND_MODE extendMode,
            ID2D1GradientStopCollection** gradientStopCollection)
        {
            return CD2D1RenderTargetCcw.CreateGradientStopCollectionImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                gradientStops,
                gradientStopsCount,
                colorInterpolationGamma,
                extendMode,
                gradientStopCollection);
        }

        /// <summary>
        /// The linear and radial gradient brushes take the same four things: brush-specific
        /// properties, brush properties, a stop collection and an out pointer. All four are
        /// forwarded unchanged.
        /// </summary>
        public HRESULT CreateLinearGradientBrush(
            D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1GradientStopCollection* gradientStopCollection,
            ID2D1LinearGradientBrush** linearGradientBrush)
        {
            return CD2D1RenderTargetCcw.CreateLinearGradientBrushImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                linearGradientBrushProperties,
                brushProperties,
                gradientStopCollection,
                linearGradientBrush);
        }

        /// <summary>
        /// Same forwarding as the linear gradient brush, with radial properties in place of linear
        /// ones.
        /// </summary>
        public HRESULT CreateRadialGradientBrush(
            D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1GradientStopCollection* gradientStopCollection,
            ID2D1RadialGradientBrush** radialGradientBrush)
        {
            return CD2D1RenderTargetCcw.CreateRadialGradientBrushImpl<CD2D1DeviceContext6Ccw>(
               ref this,
               radialGradientBrushProperties,
               brushProperties,
               gradientStopCollection,
               radialGradientBrush);
        }

        /// <summary>
        /// All three size and format pointers are passed on as pointers, so this method does not
        /// decide what a null one means.
        /// </summary>
        public HRESULT CreateCompatibleRenderTarget(
            D2D_SIZE_F* desiredSize,
            D2D_SIZE_U* desiredPixelSize,
            D2D1_PIXEL_FORMAT* desiredFormat,
            D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
            ID2D1BitmapRenderTarget** bitmapRenderTarget)
        {
            return CD2D1RenderTargetCcw.CreateCompatibleRenderTargetImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                desiredSize,
                desiredPixelSize,
                desiredFormat,
                options,
                bitmapRenderTarget);
        }

        /// <summary>
        /// size is forwarded as a pointer. The resulting layer can later be passed to either
        /// PushLayer overload.
        /// </summary>
        public HRESULT CreateLayer(
            D2D_SIZE_F* size,
            ID2D1Layer** layer)
        {
            return CD2D1RenderTargetCcw.CreateLayerImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                size,
                layer);
        }

        /// <summary>
        /// Apart from the out pointer there are no inputs, and the out pointer is forwarded without
        /// a check here.
        /// </summary>
        public HRESULT CreateMesh(ID2D1Mesh** mesh)
        {
            return CD2D1RenderTargetCcw.CreateMeshImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                mesh);
        }

        /// <summary>
        /// The two points are passed by value, while the brush and the stroke style are passed on
        /// as native pointers.
        /// </summary>
        public void DrawLine(
            D2D_POINT_2F point0,
            D2D_POINT_2F point1,
            ID2D1Brush* brush,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawLineImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                point0,
                point1,
                brush,
                strokeWidth,
                strokeStyle);
        }

        /// <summary>
        /// Each draw and fill pair (rectangle, rounded rectangle, ellipse) differs only in the
        /// stroke width and stroke style that the draw variant adds. Each member goes to its own
        /// shared helper.
        /// </summary>
        public void DrawRectangle(
            D2D_RECT_F* rect,
            ID2D1Brush* brush,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawRectangleImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                rect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        public void FillRectangle(
            D2D_RECT_F* rect,
            ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillRectangleImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                rect,
                brush);
        }

        public void DrawRoundedRectangle(
            D2D1_ROUNDED_RECT* roundedRect,
            ID2D1Brush* brush,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawRoundedRectangleImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                roundedRect,
                brush,
                strokeWidth,
                strokeStyle);
        }

        public void FillRoundedRectangle(
            D2D1_ROUNDED_RECT* roundedRect,
            ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillRoundedRectangleImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                roundedRect,
                brush);
        }

        public void DrawEllipse(
            D2D1_ELLIPSE* ellipse,
            ID2D1Brush* brush,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawEllipseImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                ellipse,
                brush,
                strokeWidth,
                strokeStyle);
        }

        public void FillEllipse(
            D2D1_ELLIPSE* ellipse,
            ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillEllipseImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                ellipse,
                brush);
        }

        /// <summary>
        /// DrawGeometry and FillGeometry forward the geometry pointer unchanged. FillGeometry also
        /// passes an opacity brush pointer.
        /// </summary>
        public void DrawGeometry(
            ID2D1Geometry* geometry,
            ID2D1Brush* brush,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle)
        {
            CD2D1RenderTargetCcw.DrawGeometryImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                geometry,
                brush,
                strokeWidth,
                strokeStyle);
        }

        public void FillGeometry(
            ID2D1Geometry* geometry,
            ID2D1Brush* brush,
            ID2D1Brush* opacityBrush)
        {
            CD2D1RenderTargetCcw.FillGeometryImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                geometry,
                brush,
                opacityBrush);
        }

        /// <summary>
        /// Takes an ID2D1Mesh, such as one made by CreateMesh, and forwards it together with the
        /// brush.
        /// </summary>
        public void FillMesh(
            ID2D1Mesh* mesh,
            ID2D1Brush* brush)
        {
            CD2D1RenderTargetCcw.FillMeshImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                mesh,
                brush);
        }

        /// <summary>
        /// This is ID2D1RenderTarget's FillOpacityMask. It and the ID2D1DeviceContext overload
        /// further down both call FillOpacityMaskImpl with the mask, the brush and the two
        /// rectangles.
        /// </summary>
        public void FillOpacityMask(
            ID2D1Bitmap* opacityMask,
            ID2D1Brush* brush,
            D2D1_OPACITY_MASK_CONTENT content,
            D2D_RECT_F* destinationRectangle,
            D2D_RECT_F* sourceRectangle)
        {
            CD2D1RenderTargetCcw.FillOpacityMaskImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                opacityMask,
                brush,
                destinationRectangle,
                sourceRectangle);
        }

        /// <summary>
        /// The cast to D2D1_INTERPOLATION_MODE works because the two bitmap interpolation values,
        /// nearest neighbor (0) and linear (1), have the same numbers in D2D1_INTERPOLATION_MODE. A
        /// linear request therefore arrives as interpolation mode 1.
        /// </summary>
        public void DrawBitmap(
            ID2D1Bitmap* bitmap,
            D2D_RECT_F* destinationRectangle,
            float opacity,
            D2D1_BITMAP_INTERPOLATION_MODE interpolationMode,
            D2D_RECT_F* sourceRectangle)
        {
            // The older DrawBitmap has no perspective transform, so null is passed for it.
            CD2D1RenderTargetCcw.DrawBitmapImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                bitmap,
                destinationRectangle,
                opacity,
                (D2D1_INTERPOLATION_MODE)interpolationMode,
                sourceRectangle,
                null);
        }

        public void DrawText(
            char* @string,
            uint stringLength,
            IDWriteTextFormat* textFormat,
            D2D_RECT_F* layoutRect,
            ID2D1Brush* defaultFillBrush,
            D2D1_DRAW_TEXT_OPTIONS options,
            DWRITE_MEASURING_MODE measuringMode)
        {
            CD2D1RenderTargetCcw.DrawTextImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                @string,
                stringLength,
                textFormat,
                layoutRect,
                defaultFillBrush,
                options,
                measuringMode);
        }

        /// <summary>
        /// This is the four-argument render-target form. The six-argument form further down adds an
        /// SVG glyph style and a color palette index, and it is implemented locally.
        /// </summary>
        public void DrawTextLayout(
            D2D_POINT_2F origin,
            IDWriteTextLayout* textLayout,
            ID2D1Brush* defaultFillBrush,
            D2D1_DRAW_TEXT_OPTIONS options)
        {
            CD2D1RenderTargetCcw.DrawTextLayoutImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                origin,
                textLayout,
                defaultFillBrush,
                options);
        }

        public void DrawGlyphRun(
            D2D_POINT_2F baselineOrigin,
            DWRITE_GLYPH_RUN* glyphRun,
            ID2D1Brush* foregroundBrush,
            DWRITE_MEASURING_MODE measuringMode)
        {
            // The older glyph-run overload has no run description, so null is passed for it.
            CD2D1RenderTargetCcw.DrawGlyphRunImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                baselineOrigin,
                glyphRun,
                null,
                foregroundBrush,
                measuringMode);
        }

        /// <summary>
        /// SetTransform and GetTransform take pointers to a 3×2 matrix, and the shared helpers
        /// handle both completely.
        /// </summary>
        public void SetTransform(
            D2D_MATRIX_3X2_F* transform)
        {
            CD2D1RenderTargetCcw.SetTransformImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                transform);
        }

        public void GetTransform(
            D2D_MATRIX_3X2_F* transform)
        {
            CD2D1RenderTargetCcw.GetTransformImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                transform);
        }

        /// <summary>
        /// The antialias and text antialias modes are enum values passed by value. The matching
        /// getters return whatever the shared helpers return.
        /// </summary>
        public void SetAntialiasMode(
            D2D1_ANTIALIAS_MODE antialiasMode)
        {
            CD2D1RenderTargetCcw.SetAntialiasModeImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                antialiasMode);
        }

        public D2D1_ANTIALIAS_MODE GetAntialiasMode()
        {
            return CD2D1RenderTargetCcw.GetAntialiasModeImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        public void SetTextAntialiasMode(
            D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
        {
            CD2D1RenderTargetCcw.SetTextAntialiasModeImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                textAntialiasMode);
        }

        public D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode()
        {
            return CD2D1RenderTargetCcw.GetTextAntialiasModeImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        /// <summary>
        /// The setter passes the text rendering params as a native pointer, and the getter fills
        /// them in through a pointer-to-pointer.
        /// </summary>
        public void SetTextRenderingParams(
            IDWriteRenderingParams* textRenderingParams)
        {
            CD2D1RenderTargetCcw.SetTextRenderingParamsImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                textRenderingParams);
        }

        public void GetTextRenderingParams(
            IDWriteRenderingParams** textRenderingParams)
        {
            CD2D1RenderTargetCcw.GetTextRenderingParamsImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                textRenderingParams);
        }

        /// <summary>
        /// Tags are two 64-bit values. SetTags passes them by value, while GetTags, Flush and
        /// EndDraw each take two ulong out pointers for tags.
        /// </summary>
        public void SetTags(
            ulong tag1,
            ulong tag2)
        {
            CD2D1RenderTargetCcw.SetTagsImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                tag1,
                tag2);
        }

        public void GetTags(
            ulong* tag1,
            ulong* tag2)
        {
            CD2D1RenderTargetCcw.GetTagsImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                tag1,
                tag2);
        }

        /// <summary>
        /// This is the render-target PushLayer, which takes D2D1_LAYER_PARAMETERS. The
        /// D2D1_LAYER_PARAMETERS1 overload further down unpacks its fields locally and calls
        /// PushLayerCore.
        /// </summary>
        public void PushLayer(
            D2D1_LAYER_PARAMETERS* layerParameters,
            ID2D1Layer* layer)
        {
            CD2D1RenderTargetCcw.PushLayerImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                layerParameters,
                layer);
        }

        /// <summary>
        /// PopLayer and PopAxisAlignedClip take no arguments and pair with PushLayer and
        /// PushAxisAlignedClip.
        /// </summary>
        public void PopLayer()
        {
            CD2D1RenderTargetCcw.PopLayerImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        /// <summary>
        /// Returns the shared helper's HRESULT unchanged. No try block is needed here because this
        /// method does nothing else.
        /// </summary>
        public HRESULT Flush(
            ulong* tag1,
            ulong* tag2)
        {
            return CD2D1RenderTargetCcw.FlushImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                tag1,
                tag2);
        }

        /// <summary>
        /// SaveDrawingState and RestoreDrawingState take a drawing state block pointer and forward
        /// it without checks.
        /// </summary>
        public void SaveDrawingState(
            ID2D1DrawingStateBlock* drawingStateBlock)
        {
            CD2D1RenderTargetCcw.SaveDrawingStateImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                drawingStateBlock);
        }

        public void RestoreDrawingState(
            ID2D1DrawingStateBlock* drawingStateBlock)
        {
            CD2D1RenderTargetCcw.RestoreDrawingStateImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                drawingStateBlock);
        }

        public void PushAxisAlignedClip(
            D2D_RECT_F* clipRect,
            D2D1_ANTIALIAS_MODE antialiasMode)
        {
            CD2D1RenderTargetCcw.PushAxisAlignedClipImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                clipRect,
                antialiasMode);
        }

        public void PopAxisAlignedClip()
        {
            CD2D1RenderTargetCcw.PopAxisAlignedClipImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        /// <summary>
        /// clearColor is forwarded as a pointer and is not read in this method.
        /// </summary>
        public void Clear(
            DXGI_RGBA* clearColor)
        {
            CD2D1RenderTargetCcw.ClearImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                clearColor);
        }

        /// <summary>
        /// BeginDraw returns nothing. EndDraw, which follows it, is the member of the pair that
        /// returns an HRESULT.
        /// </summary>
        public void BeginDraw()
        {
            CD2D1RenderTargetCcw.BeginDrawImpl<CD2D1DeviceContext6Ccw>(ref this);
        }

        public HRESULT EndDraw(
            ulong* tag1,
            ulong* tag2)
        {
            return CD2D1RenderTargetCcw.EndDrawImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                tag1,
                tag2);
        }

        /// <summary>
        /// GetPixelFormat, GetSize, GetPixelSize and GetMaximumBitmapSize return values straight
        /// from the shared helpers.
        /// </summary>
        public D2D1_PIXEL_FORMAT GetPixelFormat()
        {
            return CD2D1RenderTargetCcw.GetPixelFormatImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        /// <summary>
        /// SetDpi and GetDpi take the x and y values separately, and GetDpi writes them through two
        /// float pointers.
        /// </summary>
        public void SetDpi(
            float dpiX,
            float dpiY)
        {
            CD2D1RenderTargetCcw.SetDpiImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                dpiX,
                dpiY);
        }

        public void GetDpi(
            float* dpiX,
            float* dpiY)
        {
            CD2D1RenderTargetCcw.GetDpiImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                dpiX,
                dpiY);
        }

        public D2D_SIZE_F GetSize()
        {
            return CD2D1RenderTargetCcw.GetSizeImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        public D2D_SIZE_U GetPixelSize()
        {
            return CD2D1RenderTargetCcw.GetPixelSizeImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        public uint GetMaximumBitmapSize()
        {
            return CD2D1RenderTargetCcw.GetMaximumBitmapSizeImpl<CD2D1DeviceContext6Ccw>(
                ref this);
        }

        /// <summary>
        /// Returns the shared helper's BOOL for the given render target properties pointer.
        /// </summary>
        public BOOL IsSupported(
            D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
        {
            return CD2D1RenderTargetCcw.IsSupportedImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                renderTargetProperties);
        }

        /// <summary>
        /// This is the device-context CreateBitmap. It takes D2D1_BITMAP_PROPERTIES1 and returns
        /// ID2D1Bitmap1, and its body shows the flow most creators below follow: validate, clear
        /// the out pointer, wrap the inputs, call GetObject(), hand the result back.
        /// </summary>
        public HRESULT CreateBitmap(
            D2D_SIZE_U size,
            void* sourceData,
            uint pitch,
            D2D1_BITMAP_PROPERTIES1* bitmapProperties,
            ID2D1Bitmap1** bitmap)
        {
            // Everything from validation to the hand-off sits inside one try, so any exception,
            // including one thrown by Validate, becomes an HRESULT.
            try
            {
                // Both pointers are checked in one Validate chain, so a single exception reports
                // every null argument together.
                Validate.Begin()
                    .IsNotNull(bitmapProperties, nameof(bitmapProperties))
                    .IsNotNull(bitmap, nameof(bitmap))
                    .Check();

                *bitmap = null;

                // Unlike the WIC and DXGI overloads, this one requires bitmapProperties, because
                // colorContext is read from it without a null check. Its colorContext field is
                // handed to CreateRef as is, and the wrapped result may be null.
                using var colorContext = ComObjectRef.CreateRef<IDeviceColorContext>(bitmapProperties->colorContext);
                // GetObject() yields the managed IDeviceContext behind this wrapper. It is fetched
                // after colorContext is wrapped, so if it throws, colorContext is still disposed
                // through its using.
                var deviceContext = GetObject();

                // BitCast reinterprets the two unsigned dimensions as signed ints without a range
                // check. A width or height above int.MaxValue arrives as a negative number, unlike
                // the pitch on the next lines, which is checked.
                SizeInt32 size32 = Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(size);
                // The pointer carries no length. size32 and pitchI32 are the only bounds the
                // managed side receives for the memory it points to.
                var pBytes = sourceData;
                // A pitch above int.MaxValue throws OverflowException here, and the catch block
                // turns it into a failing HRESULT.
                var pitchI32 = checked((int)pitch);

                // For a 256×256 bitmap of 4-byte pixels, size32 is (256, 256) and a tightly packed
                // pitchI32 is 1024, and both reach the managed call unchanged. The converted
                // properties are built inline, while colorContext is still in scope.
                using var deviceBitmap = deviceContext.CreateBitmap(
                    size32,
                    pBytes,
                    pitchI32,
                    CD2D1RenderTargetCcw.ConvertBitmapProperties(
                        bitmapProperties,
                        colorContext));

                // GetIUnknown writes the native ID2D1Bitmap1 pointer into *bitmap. ThrowOnError
                // turns a failing HRESULT from it into an exception, so that failure reaches the
                // catch block like any other.
                ComObject
                    .GetIUnknown(deviceBitmap, bitmap)
                    .ThrowOnError();

                // Reached only when every step has succeeded and *bitmap holds the new object.
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                // This is the error pattern used throughout: the exception is stored with
                // ExceptionTunnel for the managed side, and its HResult goes back to native code.
                // An exception must never cross the native boundary.
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Here the WIC source and the out pointer are required, but bitmapProperties is optional,
        /// unlike in the raw-memory CreateBitmap above.
        /// </summary>
        public HRESULT CreateBitmapFromWicBitmap(
            IWICBitmapSource* wicBitmapSource,
            D2D1_BITMAP_PROPERTIES1* bitmapProperties,
            ID2D1Bitmap1** bitmap)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(wicBitmapSource, nameof(wicBitmapSource))
                    .IsNotNull(bitmap, nameof(bitmap))
                    .Check();

                *bitmap = null;

                // The WIC source is wrapped as a managed IBitmapSource, and NotNull guarantees a
                // usable wrapper before the device context reads from it.
                using var bitmapSource = ComObjectRef.CreateRef<IBitmapSource>(wicBitmapSource).NotNull();
                // bitmapProperties is optional here. When it is null, no color context is wrapped
                // and null is passed on as the converted properties.
                using var colorContext = bitmapProperties is not null
                    ? ComObjectRef.CreateRef<IDeviceColorContext>(bitmapProperties->colorContext)
                    : null;

                // The conversion runs only while colorContext is still alive, because the
                // converted properties may refer to it. The using on the line above keeps it alive
                // until the method ends.
                BitmapProperties? convertedProperties = bitmapProperties is not null
                    ? CD2D1RenderTargetCcw.ConvertBitmapProperties(bitmapProperties, colorContext)
                    : null;

                // convertedProperties may be null, and the managed CreateBitmap then receives null
                // properties.
                using var deviceBitmap = GetObject().CreateBitmap(bitmapSource, convertedProperties);

                // Same hand-off as the raw-memory overload: the native bitmap goes into *bitmap,
                // and an error becomes an exception.
                ComObject
                    .GetIUnknown(deviceBitmap, bitmap)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Builds a color context in one of two ways. A custom space is built from profile bytes,
        /// and any other space from the enum value alone. Both paths share one hand-off block.
        /// </summary>
        public HRESULT CreateColorContext(
            D2D1_COLOR_SPACE space,
            byte* profile,
            uint profileSize,
            ID2D1ColorContext** colorContext)
        {
            try
            {
                // Only the out pointer is checked up front, so Validate.IsNotNull is called
                // directly instead of through a Begin/Check chain.
                Validate.IsNotNull(colorContext, nameof(colorContext));
                *colorContext = null;

                // result is assigned on both branches of the if below, so it is definitely
                // assigned before the using block takes ownership of it.
                IDeviceColorContext result;
                // With the custom space and profileSize 3144, the span covers those 3144 bytes of
                // profile. The same size with a null profile throws before any span exists. For
                // any other space, the value is cast straight to DeviceColorSpace, so the numbers
                // of the two enums must match.
                if (space == D2D1_COLOR_SPACE.D2D1_COLOR_SPACE_CUSTOM)
                {
                    // A custom color space with a zero-length profile may pass a null pointer. The
                    // span is then empty and the factory decides how to handle it.
                    if (profileSize != 0)
                    {
                        Validate.IsNotNull(profile, nameof(profile));
                    }

                    // profileSize goes through a checked cast to int, so a size above int.MaxValue
                    // throws before any span is built over the native memory.
                    result = GetObject().CreateColorContext(
                        new ReadOnlySpan<byte>(profile, checked((int)profileSize)));
                }
                else
                {
                    // Every color space other than custom ignores profile and profileSize
                    // completely.
                    result = GetObject().CreateColorContext((DeviceColorSpace)space);
                }

                // The local managed reference is disposed whether or not the hand-off succeeds.
                // Native code keeps only what GetIUnknown wrote to the out pointer.
                using (result)
                {
                    ComObject
                        .GetIUnknown(result, colorContext)
                        .ThrowOnError();
                }

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// filename is never read.
        /// </summary>
        public HRESULT CreateColorContextFromFilename(
            char* filename,
            ID2D1ColorContext** colorContext)
        {
            // This call is not implemented, but the out pointer is still cleared when it is
            // present, so a caller that ignores the HRESULT finds null, not leftover memory.
            if (colorContext is not null)
            {
                *colorContext = null;
            }

            // Returned directly without ExceptionTunnel, because no exception is raised on this
            // path.
            return TerraFX.Interop.Windows.E.E_NOTIMPL;
        }

        /// <summary>
        /// Converts an existing WIC color context. Both the WIC context and the out pointer are
        /// required, and they are checked together.
        /// </summary>
        public HRESULT CreateColorContextFromWicColorContext(
            IWICColorContext* wicColorContext,
            ID2D1ColorContext** colorContext)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(wicColorContext, nameof(wicColorContext))
                    .IsNotNull(colorContext, nameof(colorContext))
                    .Check();

                *colorContext = null;

                // The WIC pointer is wrapped as the imaging-side color context. NotNull guarantees
                // a wrapper before the device context converts it.
                using var imagingColorContext = ComObjectRef.CreateRef<PaintDotNet.Imaging.IColorContext>(wicColorContext).NotNull();
                // Both wrappers are disposed when the method returns, after GetIUnknown has
                // written *colorContext.
                using var colorContextPassedBack = GetObject().CreateColorContext(imagingColorContext);

                ComObject
                    .GetIUnknown(colorContextPassedBack, colorContext)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Follows the WIC overload: the surface and the out pointer are required, and
        /// bitmapProperties is optional.
        /// </summary>
        public HRESULT CreateBitmapFromDxgiSurface(
            IDXGISurface* surface,
            D2D1_BITMAP_PROPERTIES1* bitmapProperties,
            ID2D1Bitmap1** bitmap)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(surface, nameof(surface))
                    .IsNotNull(bitmap, nameof(bitmap))
                    .Check();

                *bitmap = null;

                // The native surface is wrapped as a managed IDxgiSurface. NotNull rejects a null
                // wrapper even though the pointer was checked above.
                using var dxgiSurface = ComObjectRef.CreateRef<IDxgiSurface>(surface).NotNull();
                using var colorContext = bitmapProperties is not null
                    ? ComObjectRef.CreateRef<IDeviceColorContext>(bitmapProperties->colorContext)
                    : null;

                // Same optional-properties pattern as the WIC overload: null properties give a
                // null colorContext and null converted properties.
                BitmapProperties? convertedProperties = bitmapProperties is not null
                    ? CD2D1RenderTargetCcw.ConvertBitmapProperties(bitmapProperties, colorContext)
                    : null;

                // The managed call receives the wrapped surface and either the converted
                // properties or null.
                using var deviceBitmap = GetObject().CreateBitmapFromDxgiSurface(dxgiSurface, convertedProperties);

                ComObject
                    .GetIUnknown(deviceBitmap, bitmap)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// This is the device-context gradient stop collection, with straight-alpha stops. Every
        /// enum argument is converted by a direct cast, so the managed enums must use the same
        /// numbers as the native ones.
        /// </summary>
        public HRESULT CreateGradientStopCollection(
            D2D1_GRADIENT_STOP* straightAlphaGradientStops,
            uint straightAlphaGradientStopsCount,
            D2D1_COLOR_SPACE preInterpolationSpace,
            D2D1_COLOR_SPACE postInterpolationSpace,
            D2D1_BUFFER_PRECISION bufferPrecision,
            D2D1_EXTEND_MODE extendMode,
            D2D1_COLOR_INTERPOLATION_MODE colorInterpolationMode,
            ID2D1GradientStopCollection1** gradientStopCollection1)
        {
            try
            {
                // The out pointer is checked and cleared first. The stops pointer is checked
                // afterwards, and only when the count is nonzero.
                Validate.IsNotNull(gradientStopCollection1, nameof(gradientStopCollection1));
                *gradientStopCollection1 = null;

                // A zero stop count allows a null stops pointer. A nonzero count requires the
                // array.
                if (straightAlphaGradientStopsCount != 0)
                {
                    // A count of 2 with a valid pointer makes a two-element span. A count of 0
                    // with a null pointer makes an empty span, and the managed call decides
                    // whether that is acceptable.
                    Validate.IsNotNull(straightAlphaGradientStops, nameof(straightAlphaGradientStops));
                }

                // The stops are read as GradientStop through the span without copying, so
                // GradientStop must match the native gradient stop layout.
                using var colorContext = GetObject().CreateGradientStopCollection(
                    new ReadOnlySpan<GradientStop>(straightAlphaGradientStops, checked((int)straightAlphaGradientStopsCount)),
                    (DeviceColorSpace)preInterpolationSpace,
                    (DeviceColorSpace)postInterpolationSpace,
                    (BufferPrecision)bufferPrecision,
                    (ExtendMode)extendMode,
                    (ColorInterpolationMode)colorInterpolationMode);

                // colorContext here holds the new gradient stop collection, and it is handed back
                // as ID2D1GradientStopCollection1.
                ComObject
                    .GetIUnknown(colorContext, gradientStopCollection1)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Creates an image brush from a native image. The image brush properties are required,
        /// while brushProperties may be null.
        /// </summary>
        public HRESULT CreateImageBrush(
            ID2D1Image* image,
            D2D1_IMAGE_BRUSH_PROPERTIES* imageBrushProperties,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1ImageBrush** imageBrush)
        {
            try
            {
                // Only imageBrushProperties and the out pointer are checked, because
                // imageBrushProperties is read field by field below.
                Validate.Begin()
                    .IsNotNull(imageBrushProperties, nameof(imageBrushProperties))
                    .IsNotNull(imageBrush, nameof(imageBrush))
                    .Check();

                *imageBrush = null;

                // The image is not checked for null. Whatever CreateRef returns for it is passed
                // to CreateImageBrush.
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image);

                // The source rectangle and both extend modes are converted by direct cast, so the
                // native and managed enum values must match one to one.
                var imageBrushProps = new ImageBrushProperties(
                    (RectFloat)CastOperators.__cast(imageBrushProperties->sourceRectangle),
                    (ExtendMode)imageBrushProperties->extendModeX,
                    (ExtendMode)imageBrushProperties->extendModeY,
                    (InterpolationMode)imageBrushProperties->interpolationMode);

                // brushProperties goes through the shared ConvertBrushProperties, the same
                // converter that CreateBitmapBrush uses below.
                using var imageBrushResult = GetObject().CreateImageBrush(
                    deviceImage,
                    imageBrushProps,
                    CD2D1RenderTargetCcw.ConvertBrushProperties(brushProperties));

                ComObject
                    .GetIUnknown(imageBrushResult, imageBrush)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// This is the device-context bitmap brush, taking D2D1_BITMAP_BRUSH_PROPERTIES1. Only the
        /// out pointer is required.
        /// </summary>
        public HRESULT CreateBitmapBrush(
            ID2D1Bitmap* bitmap,
            D2D1_BITMAP_BRUSH_PROPERTIES1* bitmapBrushProperties,
            D2D1_BRUSH_PROPERTIES* brushProperties,
            ID2D1BitmapBrush1** bitmapBrush)
        {
            try
            {
                Validate.IsNotNull(bitmapBrush, nameof(bitmapBrush));
                *bitmapBrush = null;

                // The bitmap pointer may be null, and whatever CreateRef gives back is passed on.
                // The bitmap-brush and brush properties may also be null and are handled by the
                // shared converters.
                using var deviceBitmap = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap);

                // Both property pointers are converted inline by the shared converters, so a null
                // pointer reaches them unchanged.
                using var bitmapBrushResult = GetObject().CreateBitmapBrush(
                    deviceBitmap,
                    CD2D1RenderTargetCcw.ConvertBitmapBrushProperties(bitmapBrushProperties),
                    CD2D1RenderTargetCcw.ConvertBrushProperties(brushProperties));

                ComObject
                    .GetIUnknown(bitmapBrushResult, bitmapBrush)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Takes no inputs, so only the out pointer is validated.
        /// </summary>
        public HRESULT CreateCommandList(ID2D1CommandList** commandList)
        {
            try
            {
                Validate.IsNotNull(commandList, nameof(commandList));
                *commandList = null;

                // The new command list is held only until GetIUnknown has written it to
                // *commandList.
                using var result = GetObject().CreateCommandList();

                ComObject
                    .GetIUnknown(result, commandList)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// The managed bool converts implicitly to the native BOOL, and the format is cast straight
        /// to DxgiFormat with no range check.
        /// </summary>
        public BOOL IsDxgiFormatSupported(
            DXGI_FORMAT format)
        {
            try
            {
                return GetObject().IsDxgiFormatSupported((DxgiFormat)format);
            }
            catch (Exception e)
            {
                // A BOOL query has no HRESULT, so a failure reports "not supported" and the
                // exception is kept only in ExceptionTunnel.
                ExceptionTunnel.SetException(e);
                return false;
            }
        }

        /// <summary>
        /// Same shape as IsDxgiFormatSupported: a direct enum cast, and false on any exception.
        /// </summary>
        public BOOL IsBufferPrecisionSupported(
            D2D1_BUFFER_PRECISION bufferPrecision)
        {
            try
            {
                return GetObject().IsBufferPrecisionSupported((BufferPrecision)bufferPrecision);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return false;
            }
        }

        /// <summary>
        /// Computes an image's bounds in local space. Unlike the creators, this method does not
        /// clear the output rectangle first, so on failure it keeps whatever it held before the
        /// call.
        /// </summary>
        public HRESULT GetImageLocalBounds(
            ID2D1Image* image,
            D2D_RECT_F* localBounds)
        {
            try
            {
                // Only the output pointer is checked here. The image is checked by NotNull on the
                // next step.
                Validate.IsNotNull(localBounds, nameof(localBounds));

                // The image is required. A null image throws before any bounds are written.
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();

                *localBounds = (D2D_RECT_F)CastOperators.__cast(GetObject().GetImageLocalBounds(deviceImage));
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Same structure as GetImageLocalBounds, but it asks the managed context for world-space
        /// bounds.
        /// </summary>
        public HRESULT GetImageWorldBounds(
            ID2D1Image* image,
            D2D_RECT_F* worldBounds)
        {
            try
            {
                Validate.IsNotNull(worldBounds, nameof(worldBounds));

                // NotNull rejects a null image before the bounds are computed.
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();

                *worldBounds = (D2D_RECT_F)CastOperators.__cast(GetObject().GetImageWorldBounds(deviceImage));
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Computes world bounds for a glyph run. The run and the output pointer are required, and
        /// the output is written only after the managed call succeeds.
        /// </summary>
        public HRESULT GetGlyphRunWorldBounds(
            D2D_POINT_2F baselineOrigin,
            DWRITE_GLYPH_RUN* glyphRun,
            DWRITE_MEASURING_MODE measuringMode,
            D2D_RECT_F* bounds)
        {
            try
            {
                // glyphRun is dereferenced right after this check to reach its font face, so it
                // must be checked first.
                Validate.Begin()
                    .IsNotNull(glyphRun, nameof(glyphRun))
                    .IsNotNull(bounds, nameof(bounds))
                    .Check();

                // The glyph run must have a font face. NotNull throws otherwise, before the run is
                // converted.
                using var fontFace = ComObjectRef.CreateRef<IFontFace>(glyphRun->fontFace).NotNull();
                *bounds = (D2D_RECT_F)CastOperators.__cast(GetObject().GetGlyphRunWorldBounds(
                    Unsafe.BitCast<D2D_POINT_2F, Point2Float>(baselineOrigin),
                    CD2D1RenderTargetCcw.ConvertGlyphRun(glyphRun, fontFace),
                    (TextMeasuringMode)measuringMode));

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// For void methods the native caller cannot see a failure. When the out pointer is valid
        /// it stays null, and the exception is kept in ExceptionTunnel.
        /// </summary>
        public void GetDevice(ID2D1Device** device)
        {
            try
            {
                Validate.IsNotNull(device, nameof(device));

                *device = null;

                // The device object is read from the managed context and exposed as its native
                // interface. The out pointer stays null if that hand-off fails.
                ComObject
                    .GetIUnknown(GetObject().Device, device)
                    .ThrowOnError();
            }
            catch (Exception e)
            {
                // When device itself was null, nothing is written, and the failure is visible only
                // through ExceptionTunnel.
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Sets the image that later drawing targets. Failures are stored in ExceptionTunnel and
        /// are not reported to the native caller.
        /// </summary>
        public void SetTarget(ID2D1Image* image)
        {
            try
            {
                // A null image is not rejected here, unlike in DrawImage. CreateRef's result is
                // passed straight to SetTarget.
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image);
                // The local wrapper is disposed when this method returns, after SetTarget has run.
                GetObject().SetTarget(deviceImage);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Reads the current target back for native code. On success *image holds the target, or
        /// null when there is none.
        /// </summary>
        public void GetTarget(
            ID2D1Image** image)
        {
            try
            {
                Validate.IsNotNull(image, nameof(image));

                *image = null;

                // deviceImage can be null. A using on a null reference does nothing, so the
                // no-target path needs no extra guard for disposal.
                using var deviceImage = GetObject().GetTarget();
                // A context with no target leaves *image null and returns normally. Null is a
                // valid result here, not an error.
                if (deviceImage is not null)
                {
                    ComObject
                        .GetIUnknown(deviceImage, image)
                        .ThrowOnError();
                }
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        public void SetRenderingControls(
            D2D1_RENDERING_CONTROLS* renderingControls)
        {
            try
            {
                // The structure is required. Both fields are copied from it, and neither is
                // optional.
                Validate.IsNotNull(renderingControls, nameof(renderingControls));

                var deviceContext = GetObject();
                // The two properties are assigned one after the other. If the tile-size assignment
                // throws, the new buffer precision has already been applied.
                deviceContext.EffectBufferPrecision = (BufferPrecision)renderingControls->bufferPrecision;
                // The tile size is bit-cast from unsigned to signed, so a component above
                // int.MaxValue becomes negative instead of throwing.
                deviceContext.EffectTileSize = Unsafe.BitCast<D2D_SIZE_U, SizeInt32>(renderingControls->tileSize);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        public void GetRenderingControls(
            D2D1_RENDERING_CONTROLS* renderingControls)
        {
            try
            {
                Validate.IsNotNull(renderingControls, nameof(renderingControls));

                var deviceContext = GetObject();
                // bufferPrecision is written before the tile size is read, so an exception while
                // reading the tile size leaves only the first field updated.
                renderingControls->bufferPrecision = (D2D1_BUFFER_PRECISION)deviceContext.EffectBufferPrecision;
                // The reverse bit-cast turns a negative managed tile size into a large unsigned
                // value for native code.
                renderingControls->tileSize = Unsafe.BitCast<SizeInt32, D2D_SIZE_U>(deviceContext.EffectTileSize);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Sets the primitive blend mode with no validation. Any native value is cast straight to
        /// PrimitiveBlend.
        /// </summary>
        public void SetPrimitiveBlend(D2D1_PRIMITIVE_BLEND primitiveBlend)
        {
            try
            {
                var deviceContext = GetObject();
                deviceContext.PrimitiveBlend = (PrimitiveBlend)primitiveBlend;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        public D2D1_PRIMITIVE_BLEND GetPrimitiveBlend()
        {
            try
            {
                var deviceContext = GetObject();
                return (D2D1_PRIMITIVE_BLEND)deviceContext.PrimitiveBlend;
            }
            catch (Exception e)
            {
                // The zero value of D2D1_PRIMITIVE_BLEND is D2D1_PRIMITIVE_BLEND_SOURCE_OVER, so a
                // failed read looks to the caller like source-over blending.
                ExceptionTunnel.SetException(e);
                // On failure the caller gets the enum's zero value, and the real error is
                // available only through ExceptionTunnel.
                return default;
            }
        }

        public void SetUnitMode(D2D1_UNIT_MODE unitMode)
        {
            try
            {
                var deviceContext = GetObject();
                // Like SetPrimitiveBlend, the value is cast with no range check.
                deviceContext.UnitMode = (Direct2D.UnitMode)unitMode;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        public D2D1_UNIT_MODE GetUnitMode()
        {
            try
            {
                var deviceContext = GetObject();
                return (D2D1_UNIT_MODE)deviceContext.UnitMode;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                // The zero value of D2D1_UNIT_MODE is D2D1_UNIT_MODE_DIPS, so a failed read looks
                // to the caller like DIP units.
                return default;
            }
        }

        public void DrawGlyphRun(
            D2D_POINT_2F baselineOrigin,
            DWRITE_GLYPH_RUN* glyphRun,
            DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescription,
            ID2D1Brush* foregroundBrush,
            DWRITE_MEASURING_MODE measuringMode)
        {
            // This overload passes the description through to the same shared DrawGlyphRunImpl.
            CD2D1RenderTargetCcw.DrawGlyphRunImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                baselineOrigin,
                glyphRun,
                glyphRunDescription,
                foregroundBrush,
                measuringMode);
        }

        /// <summary>
        /// Draws a native image through the managed context. The composite mode and the
        /// interpolation mode are cast directly to their managed enums.
        /// </summary>
        public void DrawImage(
            ID2D1Image* image,
            D2D_POINT_2F* targetOffset,
            D2D_RECT_F* imageRectangle,
            D2D1_INTERPOLATION_MODE interpolationMode,
            D2D1_COMPOSITE_MODE compositeMode)
        {
            try
            {
                // The image is required here, but the offset and rectangle pointers may be null.
                // They are converted by ConvertPoint and ConvertRect.
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();
                GetObject().DrawImage(
                    deviceImage,
                    CD2D1RenderTargetCcw.ConvertPoint(targetOffset),
                    CD2D1RenderTargetCcw.ConvertRect(imageRectangle),
                    (InterpolationMode)interpolationMode,
                    (CompositeMode)compositeMode);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Draws a GDI metafile. The metafile is required, and the target offset may be null and is
        /// converted by ConvertPoint.
        /// </summary>
        public void DrawGdiMetafile(
            ID2D1GdiMetafile* gdiMetafile,
            D2D_POINT_2F* targetOffset)
        {
            try
            {
                // NotNull throws for a null metafile, so nothing is drawn and the exception goes
                // to ExceptionTunnel.
                using var gdiMetafileChecked = ComObjectRef.CreateRef<IGdiMetafile>(gdiMetafile).NotNull();

                GetObject().DrawGdiMetafile(
                    gdiMetafileChecked,
                    CD2D1RenderTargetCcw.ConvertPoint(targetOffset));
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// interpolationMode already has the type D2D1_INTERPOLATION_MODE here, so no cast is
        /// needed, unlike in the render-target DrawBitmap.
        /// </summary>
        public void DrawBitmap(
            ID2D1Bitmap* bitmap,
            D2D_RECT_F* destinationRectangle,
            float opacity,
            D2D1_INTERPOLATION_MODE interpolationMode,
            D2D_RECT_F* sourceRectangle,
            D2D_MATRIX_4X4_F* perspectiveTransform)
        {
            // The perspective transform is forwarded as it comes and may be null.
            CD2D1RenderTargetCcw.DrawBitmapImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                bitmap,
                destinationRectangle,
                opacity,
                interpolationMode,
                sourceRectangle,
                perspectiveTransform);
        }

        public void PushLayer(
            D2D1_LAYER_PARAMETERS1* layerParameters,
            ID2D1Layer* layer)
        {
            try
            {
                // The layer parameters are required. Each field is unpacked and passed to the
                // shared PushLayerCore, which the render-target PushLayer also uses.
                Validate.IsNotNull(layerParameters, nameof(layerParameters));
                // contentBounds, geometricMask, maskAntialiasMode, maskTransform, opacity and
                // opacityBrush are passed in their native types. Only the options field is cast,
                // to the managed LayerOptions.
                CD2D1RenderTargetCcw.PushLayerCore<CD2D1DeviceContext6Ccw>(
                    ref this,
                    layerParameters->contentBounds,
                    layerParameters->geometricMask,
                    layerParameters->maskAntialiasMode,
                    layerParameters->maskTransform,
                    layerParameters->opacity,
                    layerParameters->opacityBrush,
                    (LayerOptions)layerParameters->layerOptions,
                    layer);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Reports how many invalid rectangles the effect has. The count is set to 0 before any
        /// work, so a failure leaves the caller reading 0.
        /// </summary>
        public HRESULT GetEffectInvalidRectangleCount(
            ID2D1Effect* effect,
            uint* rectangleCount)
        {
            try
            {
                Validate.IsNotNull(rectangleCount, nameof(rectangleCount));
                *rectangleCount = 0;

                // A null effect is rejected here, after the count has already been zeroed.
                using var polyImage = ComObjectRef.CreateRef<IDeviceEffect>(effect).NotNull();

                *rectangleCount = checked((uint)GetObject().GetEffectInvalidRectangles(polyImage).Count);
                // The count and GetEffectInvalidRectangles below both call the same managed
                // GetEffectInvalidRectangles, so a caller can size a buffer with this count and
                // then fill it.
                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Copies the effect's invalid rectangles into a caller-provided buffer of rectanglesCount
        /// entries.
        /// </summary>
        public HRESULT GetEffectInvalidRectangles(
            ID2D1Effect* effect,
            D2D_RECT_F* rectangles,
            uint rectanglesCount)
        {
            try
            {
                // A zero count may come with a null buffer. The loop then runs no times, and the
                // effect's rectangles are still computed but not written anywhere.
                if (rectanglesCount != 0)
                {
                    Validate.IsNotNull(rectangles, nameof(rectangles));
                }

                using var polyImage = ComObjectRef.CreateRef<IDeviceEffect>(effect).NotNull();

                // The list is fetched once and then indexed in the loop below.
                var invalidRects = GetObject().GetEffectInvalidRectangles(polyImage);
                // The caller's buffer is filled up to rectanglesCount, not up to the number of
                // invalid rectangles. If the caller asks for more entries than exist, the extra
                // slots are zero-filled. If it asks for fewer, the list is cut short with no
                // error. A count above int.MaxValue makes the checked cast throw
                // OverflowException, which is returned as that exception's HRESULT.
                for (int i = 0; i < checked((int)rectanglesCount); ++i)
                {
                    // With 3 invalid rectangles and rectanglesCount 5, indices 0 to 2 receive
                    // converted rectangles and indices 3 and 4 receive zeros. With rectanglesCount
                    // 2, only indices 0 and 1 are written.
                    ref var rectangle = ref rectangles[i];
                    // Slots past the end of invalidRects get default, which is an all-zero
                    // rectangle, so the caller never reads stale memory.
                    rectangle = i < invalidRects.Count ? (D2D_RECT_F)CastOperators.__cast(invalidRects[i]) : default;
                }

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// This is the device-context FillOpacityMask, and it uses the same shared
        /// FillOpacityMaskImpl as the render-target version above.
        /// </summary>
        public void FillOpacityMask(
            ID2D1Bitmap* opacityMask,
            ID2D1Brush* brush,
            D2D_RECT_F* destinationRectangle,
            D2D_RECT_F* sourceRectangle)
        {
            CD2D1RenderTargetCcw.FillOpacityMaskImpl<CD2D1DeviceContext6Ccw>(
                ref this,
                opacityMask,
                brush,
                destinationRectangle,
                sourceRectangle);
        }

        /// <summary>
        /// Creates a filled geometry realization. flatteningTolerance is passed on unchecked, and
        /// the geometry is required.
        /// </summary>
        public HRESULT CreateFilledGeometryRealization(
            ID2D1Geometry* geometry,
            float flatteningTolerance,
            ID2D1GeometryRealization** geometryRealization)
        {
            try
            {
                Validate.IsNotNull(geometryRealization, nameof(geometryRealization));
                *geometryRealization = null;

                // NotNull rejects a null geometry after the out pointer has been cleared, so the
                // caller still sees null.
                using var geometryChecked = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();

                // The realization is disposed locally once GetIUnknown has written it to the out
                // pointer.
                using var realization = GetObject().CreateFilledGeometryRealization(geometryChecked, flatteningTolerance);

                ComObject
                    .GetIUnknown(realization, geometryRealization)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Creates a stroked geometry realization. The geometry and the out pointer are required,
        /// and the stroke style is optional.
        /// </summary>
        public HRESULT CreateStrokedGeometryRealization(
            ID2D1Geometry* geometry,
            float flatteningTolerance,
            float strokeWidth,
            ID2D1StrokeStyle* strokeStyle,
            ID2D1GeometryRealization** geometryRealization)
        {
            try
            {
                Validate.IsNotNull(geometryRealization, nameof(geometryRealization));
                *geometryRealization = null;

                // A null geometry makes NotNull throw before the stroke style is wrapped.
                using var geometryChecked = ComObjectRef.CreateRef<IGeometry>(geometry).NotNull();
                // The stroke style is optional, while the geometry is required.
                using var strokeStyleObject = ComObjectRef.CreateRef<IStrokeStyle>(strokeStyle);

                // The managed method takes strokeWidth before flatteningTolerance, which is the
                // reverse of the native parameter order.
                using var realization = GetObject().CreateStrokedGeometryRealization(
                    geometryChecked,
                    strokeWidth,
                    strokeStyleObject,
                    flatteningTolerance);

                ComObject
                    .GetIUnknown(realization, geometryRealization)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Draws a realization with a brush, and both are required. A null for either throws inside
        /// the try, so nothing is drawn.
        /// </summary>
        public void DrawGeometryRealization(
            ID2D1GeometryRealization* geometryRealization,
            ID2D1Brush* brush)
        {
            try
            {
                // The realization is wrapped first. If its NotNull throws, the brush is never
                // wrapped.
                using var geometryRealizationChecked = ComObjectRef.CreateRef<IGeometryRealization>(geometryRealization).NotNull();
                using var brushChecked = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();

                GetObject().DrawGeometryRealization(geometryRealizationChecked, brushChecked);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Creates ink from a start point. The start point and the out pointer are both required.
        /// </summary>
        public HRESULT CreateInk(
            D2D1_INK_POINT* startPoint,
            ID2D1Ink** ink)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(startPoint, nameof(startPoint))
                    .IsNotNull(ink, nameof(ink))
                    .Check();

                *ink = null;

                // The native ink point is reinterpreted in place as InkPoint, so the two
                // structures must keep the same size and field layout.
                using var result = GetObject().CreateInk(*(InkPoint*)startPoint);
                // *ink was cleared before the call, so if CreateInk throws, the caller still finds
                // null.
                ComObject
                    .GetIUnknown(result, ink)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Creates an ink style. The properties are optional and the out pointer is required.
        /// </summary>
        public HRESULT CreateInkStyle(
            D2D1_INK_STYLE_PROPERTIES* inkStyleProperties,
            ID2D1InkStyle** inkStyle)
        {
            try
            {
                Validate.IsNotNull(inkStyle, nameof(inkStyle));
                *inkStyle = null;

                // A null properties pointer is forwarded as null. Otherwise the native structure
                // is copied by reinterpreting it as InkStyleProperties, which relies on identical
                // layout.
                InkStyleProperties? ispConverted = inkStyleProperties is not null
                    ? *(InkStyleProperties*)inkStyleProperties
                    : null;

                // The managed call receives either a copied InkStyleProperties value or null.
                using var inkStylePassedBack = GetObject().CreateInkStyle(ispConverted);
                ComObject
                    .GetIUnknown(inkStylePassedBack, inkStyle)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Creates a gradient mesh from an array of patches. The out pointer is required, and the
        /// patches pointer is required only when patchesCount is nonzero.
        /// </summary>
        public HRESULT CreateGradientMesh(
            D2D1_GRADIENT_MESH_PATCH* patches,
            uint patchesCount,
            ID2D1GradientMesh** gradientMesh)
        {
            try
            {
                Validate.IsNotNull(gradientMesh, nameof(gradientMesh));
                *gradientMesh = null;

                // Zero patches may come with a null pointer, which produces an empty span.
                if (patchesCount != 0)
                {
                    Validate.IsNotNull(patches, nameof(patches));
                }

                // patchesCount goes through a checked cast, and the span points into the caller's
                // memory. That memory must stay valid for the whole CreateGradientMesh call.
                using var gradientMeshPassedBack = GetObject().CreateGradientMesh(new ReadOnlySpan<GradientMeshPatch>(patches, checked((int)patchesCount)));

                // Same hand-off as the other creators: the mesh goes into *gradientMesh, and an
                // error becomes an exception.
                ComObject
                    .GetIUnknown(gradientMeshPassedBack, gradientMesh)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// None of the inputs are read.
        /// </summary>
        public HRESULT CreateImageSourceFromWic(
            IWICBitmapSource* wicBitmapSource,
            D2D1_IMAGE_SOURCE_LOADING_OPTIONS loadingOptions,
            D2D1_ALPHA_MODE alphaMode,
            ID2D1ImageSourceFromWic** imageSource)
        {
            // Not implemented. The out pointer is cleared in the same way as the other
            // unimplemented creators.
            if (imageSource is not null)
            {
                *imageSource = null;
            }

            return TerraFX.Interop.Windows.E.E_NOTIMPL;
        }

        /// <summary>
        /// Builds a 3D lookup table. For extents {17, 17, 17}, the managed call receives 17, 17,
        /// 17, while an extent of 3,000,000,000 throws OverflowException at its cast, and the
        /// HRESULT of that exception is returned. The strides are passed on as unsigned values
        /// without a cast.
        /// </summary>
        public HRESULT CreateLookupTable3D(
            D2D1_BUFFER_PRECISION precision,
            uint* extents,
            byte* data,
            uint dataCount,
            uint* strides,
            ID2D1LookupTable3D** lookupTable)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(extents, nameof(extents))
                    .IsNotNull(strides, nameof(strides))
                    .IsNotNull(lookupTable, nameof(lookupTable))
                    .Check();

                *lookupTable = null;

                // A zero dataCount allows a null data pointer, which gives an empty extent. A
                // nonzero count requires a real buffer.
                if (dataCount != 0)
                {
                    // Checked only after the three required pointers, so a null data pointer with
                    // a nonzero count is reported on its own.
                    Validate.IsNotNull(data, nameof(data));
                }

                // Three entries are read from extents and two from strides, with no length check.
                // The caller must pass arrays at least that long. Each extent goes through a
                // checked cast to int, so a value above int.MaxValue throws instead of wrapping.
                using var lookupTablePassedBack = GetObject().CreateLookupTable3D(
                    (BufferPrecision)precision,
                    checked((int)extents[0]),
                    checked((int)extents[1]),
                    checked((int)extents[2]),
                    new ExtentPtr<byte>(data, checked((int)dataCount)),
                    strides[0],
                    strides[1]);

                // The lookup table object reaches native code only through this write to
                // *lookupTable.
                ComObject
                    .GetIUnknown(lookupTablePassedBack, lookupTable)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        public HRESULT CreateImageSourceFromDxgi(
            IDXGISurface** surfaces,
            uint surfaceCount,
            DXGI_COLOR_SPACE_TYPE colorSpace,
            D2D1_IMAGE_SOURCE_FROM_DXGI_OPTIONS options,
            ID2D1ImageSource** imageSource)
        {
            // Not implemented. The input surfaces are never touched, only the out pointer is
            // cleared.
            if (imageSource is not null)
            {
                *imageSource = null;
            }

            return TerraFX.Interop.Windows.E.E_NOTIMPL;
        }

        /// <summary>
        /// Computes world bounds for a gradient mesh. Like the image bounds methods, it does not
        /// clear pBounds first and writes it only on success.
        /// </summary>
        public HRESULT GetGradientMeshWorldBounds(
            ID2D1GradientMesh* gradientMesh,
            D2D_RECT_F* pBounds)
        {
            try
            {
                Validate.IsNotNull(pBounds, nameof(pBounds));

                // The mesh is required, and NotNull throws before any bounds are computed.
                using var gradientMeshChecked = ComObjectRef.CreateRef<IGradientMesh>(gradientMesh).NotNull();
                *pBounds = (D2D_RECT_F)CastOperators.__cast(GetObject().GetGradientMeshWorldBounds(gradientMeshChecked));

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Draws ink with a brush and an optional style.
        /// </summary>
        public void DrawInk(
            ID2D1Ink* ink,
            ID2D1Brush* brush,
            ID2D1InkStyle* inkStyle)
        {
            try
            {
                using var inkChecked = ComObjectRef.CreateRef<IDeviceInk>(ink).NotNull();
                using var brushChecked = ComObjectRef.CreateRef<IDeviceBrush>(brush).NotNull();
                // The ink style is optional, while the ink and brush are required.
                using var inkStyleChecked = ComObjectRef.CreateRef<IDeviceInkStyle>(inkStyle);

                // The null-style case reaches the managed DrawInk as a null reference.
                GetObject().DrawInk(inkChecked, brushChecked, inkStyleChecked);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Draws a gradient mesh. The mesh is the only input, and it is required.
        /// </summary>
        public void DrawGradientMesh(
            ID2D1GradientMesh* gradientMesh)
        {
            try
            {
                using var gradientMeshChecked = ComObjectRef.CreateRef<IGradientMesh>(gradientMesh).NotNull();

                // Any exception from the managed draw is kept in ExceptionTunnel, because this
                // member returns void.
                GetObject().DrawGradientMesh(gradientMeshChecked);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        public HRESULT CreateTransformedImageSource(
            ID2D1ImageSource* imageSource,
            D2D1_TRANSFORMED_IMAGE_SOURCE_PROPERTIES* properties,
            ID2D1TransformedImageSource** transformedImageSource)
        {
            // Not implemented. The out pointer is cleared and E_NOTIMPL is returned.
            if (transformedImageSource is not null)
            {
                *transformedImageSource = null;
            }

            return TerraFX.Interop.Windows.E.E_NOTIMPL;
        }

        /// <summary>
        /// Creates an empty sprite batch. Only the out pointer is validated.
        /// </summary>
        public HRESULT CreateSpriteBatch(
            ID2D1SpriteBatch** spriteBatch)
        {
            try
            {
                Validate.IsNotNull(spriteBatch, nameof(spriteBatch));
                *spriteBatch = null;

                // The local reference is disposed after GetIUnknown has written the batch to
                // *spriteBatch.
                using var spriteBatchPassedBack = GetObject().CreateSpriteBatch();
                ComObject
                    .GetIUnknown(spriteBatchPassedBack, spriteBatch)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Draws part of a sprite batch with a bitmap. The bitmap interpolation mode is cast
        /// straight to InterpolationMode, which relies on the matching numbers 0 and 1 for nearest
        /// neighbor and linear.
        /// </summary>
        public void DrawSpriteBatch(
            ID2D1SpriteBatch* spriteBatch,
            uint startIndex,
            uint spriteCount,
            ID2D1Bitmap* bitmap,
            D2D1_BITMAP_INTERPOLATION_MODE interpolationMode,
            D2D1_SPRITE_OPTIONS spriteOptions)
        {
            try
            {
                // Both the sprite batch and the bitmap are required. NotNull throws for either, so
                // nothing is drawn.
                using var spriteBatchChecked = ComObjectRef.CreateRef<ISpriteBatch>(spriteBatch).NotNull();
                using var bitmapChecked = ComObjectRef.CreateRef<IDeviceBitmap>(bitmap).NotNull();

                // The checked block makes a startIndex or spriteCount above int.MaxValue throw
                // OverflowException instead of wrapping to a negative index. The exception is then
                // kept in ExceptionTunnel.
                checked
                {
                    // With startIndex 10 and spriteCount 5, the managed call receives 10 and 5. A
                    // startIndex of 4,294,967,295 throws here instead of becoming -1.
                    GetObject().DrawSpriteBatch(
                        spriteBatchChecked,
                        (int)startIndex,
                        (int)spriteCount,
                        bitmapChecked,
                        (InterpolationMode)interpolationMode,
                        (SpriteOptions)spriteOptions);
                }
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Creates an SVG glyph style with no inputs. Only the out pointer is validated.
        /// </summary>
        public HRESULT CreateSvgGlyphStyle(ID2D1SvgGlyphStyle** svgGlyphStyle)
        {
            try
            {
                Validate.IsNotNull(svgGlyphStyle, nameof(svgGlyphStyle));
                *svgGlyphStyle = null;

                // The style is disposed locally after the hand-off.
                using var result = GetObject().CreateSvgGlyphStyle();

                ComObject
                    .GetIUnknown(result, svgGlyphStyle)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// This is the six-argument DrawTextLayout. It adds an SVG glyph style and a color palette
        /// index to the render-target form.
        /// </summary>
        public void DrawTextLayout(
            D2D_POINT_2F origin,
            IDWriteTextLayout* textLayout,
            ID2D1Brush* defaultFillBrush,
            ID2D1SvgGlyphStyle* svgGlyphStyle,
            uint colorPaletteIndex,
            D2D1_DRAW_TEXT_OPTIONS options)
        {
            try
            {
                using var textLayoutChecked = ComObjectRef.CreateRef<ITextLayout>(textLayout).NotNull();
                // Only the text layout is required. A null fill brush or a null SVG glyph style is
                // passed through as null.
                using var defaultFillBrushChecked = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush);
                using var svgGlyphStyleChecked = ComObjectRef.CreateRef<ISvgGlyphStyle>(svgGlyphStyle);

                // colorPaletteIndex goes through a checked cast, so an index of 5 arrives as 5 and
                // an index above int.MaxValue throws. The exception is then kept in
                // ExceptionTunnel, and nothing is drawn.
                GetObject().DrawTextLayout(
                    Unsafe.BitCast<D2D_POINT_2F, Point2Float>(origin),
                    textLayoutChecked,
                    defaultFillBrushChecked,
                    svgGlyphStyleChecked,
                    checked((int)colorPaletteIndex),
                    (Direct2D.DrawTextOptions)options);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Draws a color bitmap glyph run. Every enum argument is cast directly to its managed
        /// counterpart.
        /// </summary>
        public void DrawColorBitmapGlyphRun(
            DWRITE_GLYPH_IMAGE_FORMATS glyphImageFormat,
            D2D_POINT_2F baselineOrigin,
            DWRITE_GLYPH_RUN* glyphRun,
            DWRITE_MEASURING_MODE measuringMode,
            D2D1_COLOR_BITMAP_GLYPH_SNAP_OPTION bitmapSnapOption)
        {
            try
            {
                Validate.IsNotNull(glyphRun, nameof(glyphRun));

                // The color glyph path has the same rule: the glyph run and its font face are both
                // required.
                using var fontFace = ComObjectRef.CreateRef<IFontFace>(glyphRun->fontFace).NotNull();

                // ConvertGlyphRun takes the native run and the wrapped font face, which stays
                // alive until the method returns.
                GetObject().DrawColorBitmapGlyphRun(
                    (GlyphImageFormats)glyphImageFormat,
                    Unsafe.BitCast<D2D_POINT_2F, Point2Float>(baselineOrigin),
                    CD2D1RenderTargetCcw.ConvertGlyphRun(glyphRun, fontFace),
                    (TextMeasuringMode)measuringMode,
                    (ColorBitmapGlyphSnapOption)bitmapSnapOption);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Draws an SVG glyph run. The palette index is checked the same way as in DrawTextLayout.
        /// </summary>
        public void DrawSvgGlyphRun(
            D2D_POINT_2F baselineOrigin,
            DWRITE_GLYPH_RUN* glyphRun,
            ID2D1Brush* defaultFillBrush,
            ID2D1SvgGlyphStyle* svgGlyphStyle,
            uint colorPaletteIndex,
            DWRITE_MEASURING_MODE measuringMode)
        {
            try
            {
                Validate.IsNotNull(glyphRun, nameof(glyphRun));

                // Here the font face is required, but the fill brush and the SVG glyph style are
                // optional and may be null.
                using var fontFace = ComObjectRef.CreateRef<IFontFace>(glyphRun->fontFace).NotNull();
                using var defaultFillBrushChecked = ComObjectRef.CreateRef<IDeviceBrush>(defaultFillBrush);
                using var svgGlyphStyleChecked = ComObjectRef.CreateRef<ISvgGlyphStyle>(svgGlyphStyle);

                // A palette index above int.MaxValue throws at its checked cast, before anything
                // is drawn.
                GetObject().DrawSvgGlyphRun(
                    Unsafe.BitCast<D2D_POINT_2F, Point2Float>(baselineOrigin),
                    CD2D1RenderTargetCcw.ConvertGlyphRun(glyphRun, fontFace),
                    defaultFillBrushChecked,
                    svgGlyphStyleChecked,
                    checked((int)colorPaletteIndex),
                    (TextMeasuringMode)measuringMode);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Creates an SVG document from an optional XML stream and a viewport size that is bit-cast
        /// from D2D_SIZE_F to SizeFloat.
        /// </summary>
        public HRESULT CreateSvgDocument(
            IStream* inputXmlStream,
            D2D_SIZE_F viewportSize,
            ID2D1SvgDocument** svgDocument)
        {
            try
            {
                Validate.IsNotNull(svgDocument, nameof(svgDocument));
                *svgDocument = null;

                // The native stream is wrapped only when one is given. A null stream is passed on
                // as null, and the wrapper is disposed when the method returns.
                using var inputStream = inputXmlStream is not null ? new PaintDotNet.ComponentModel.ComStream(inputXmlStream) : null;

                // inputStream may be null here, and the managed CreateSvgDocument receives it as
                // is.
                using var result = GetObject().CreateSvgDocument(
                    inputStream,
                    Unsafe.BitCast<D2D_SIZE_F, SizeFloat>(viewportSize));

                ComObject
                    .GetIUnknown(result, svgDocument)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Draws an SVG document. The document is required, and NotNull throws for a null one.
        /// </summary>
        public void DrawSvgDocument(
            ID2D1SvgDocument* svgDocument)
        {
            try
            {
                using var svgDocumentChecked = ComObjectRef.CreateRef<ISvgDocument>(svgDocument).NotNull();
                // The wrapper is disposed when the method returns, after the draw call.
                GetObject().DrawSvgDocument(svgDocumentChecked);
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// Creates a color context from a DXGI color space. The value is cast directly to
        /// DxgiColorSpace.
        /// </summary>
        public HRESULT CreateColorContextFromDxgiColorSpace(
            DXGI_COLOR_SPACE_TYPE colorSpace,
            ID2D1ColorContext1** colorContext)
        {
            try
            {
                Validate.IsNotNull(colorContext, nameof(colorContext));
                *colorContext = null;

                // It uses the CreateColorContext overload that takes a DXGI color space, and the
                // result is handed back as ID2D1ColorContext1.
                using var colorContextPassedBack = GetObject().CreateColorContext((DxgiColorSpace)colorSpace);

                ComObject
                    .GetIUnknown(colorContextPassedBack, colorContext)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Creates a color context from a simple color profile. The profile and the out pointer are
        /// required.
        /// </summary>
        public HRESULT CreateColorContextFromSimpleColorProfile(
            D2D1_SIMPLE_COLOR_PROFILE* simpleProfile,
            ID2D1ColorContext1** colorContext)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(simpleProfile, nameof(simpleProfile))
                    .IsNotNull(colorContext, nameof(colorContext))
                    .Check();

                *colorContext = null;

                // SimpleColorProfile is read straight from the native pointer, so its layout must
                // match the native simple color profile structure exactly.
                using var colorContextPassedBack = GetObject().CreateColorContext(*(SimpleColorProfile*)simpleProfile);

                // Same hand-off as the DXGI color space overload.
                ComObject
                    .GetIUnknown(colorContextPassedBack, colorContext)
                    .ThrowOnError();

                return HRESULT.S_OK;
            }
            catch (Exception e)
            {
                ExceptionTunnel.SetException(e);
                return (HRESULT)e.HResult;
            }
        }

        /// <summary>
        /// Blends an image into the target. The image is required, while the offset and the
        /// rectangle may be null and are converted by the shared helpers.
        /// </summary>
        public void BlendImage(
            ID2D1Image* image,
            D2D1_BLEND_MODE blendMode,
            D2D_POINT_2F* targetOffset,
            D2D_RECT_F* imageRectangle,
            D2D1_INTERPOLATION_MODE interpolationMode)
        {
            try
            {
                using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image).NotNull();

                // The blend mode and the interpolation mode are cast straight to their managed
                // enums.
                GetObject().BlendImage(
                    deviceImage,
                    (BlendMode)blendMode,
                    CD2D1RenderTargetCcw.ConvertPoint(targetOffset),
                    CD2D1RenderTargetCcw.ConvertRect(imageRectangle),
                    (InterpolationMode)interpolationMode);
            }
            catch (Exception e)
            {
                // BlendImage returns void, so this stored exception is the only record of the
                // failure.
                ExceptionTunnel.SetException(e);
            }
        }

        /// <summary>
        /// ModuleInitializer runs this registration once, when the module loads, before any wrapper
        /// can be requested.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            // These base interfaces are registered together with the primary interface, so that a
            // query for any of them resolves to this same wrapper.
            ReadOnlySpan<Guid> iids =
            [
                __uuidof<D2D.ID2D1DeviceContext5>(),
                __uuidof<D2D.ID2D1DeviceContext4>(),
                __uuidof<D2D.ID2D1DeviceContext3>(),
                __uuidof<D2D.ID2D1DeviceContext2>(),
                __uuidof<D2D.ID2D1DeviceContext1>(),
                __uuidof<D2D.ID2D1DeviceContext>(),
                __uuidof<D2D.ID2D1RenderTarget>(),
                __uuidof<D2D.ID2D1Resource>(),
            ];

            // ID2D1DeviceContext6 is the primary interface of the factory, and the list above
            // holds the interfaces it inherits.
            ComObject.RegisterCcwFactory<CD2D1DeviceContext6Ccw, IDeviceContext>(
                __uuidof<D2D.ID2D1DeviceContext6>(),
                iids);
        }
    }
}
