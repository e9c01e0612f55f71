/*
 * Exposes a managed bitmap render target to native callers as a COM ID2D1BitmapRenderTarget,
 * through a struct whose methods fill the interface's slots. Apart from GetBitmap, each public
 * method passes ref this and its arguments straight to a generic static helper on
 * CD2D1RenderTargetCcw, or on CD2D1ResourceCcw for GetFactory. Shared render-target behaviour
 * therefore lives in those helpers, and this type only binds them to the wrapper type. GetBitmap
 * is the one method that reads this wrapper's own state: the Bitmap of the object returned by
 * GetObject. It reports any exception as an HRESULT through ExceptionTunnel. Each private numbered
 * method takes the same arguments as its public namesake and simply calls it.
 */
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1BitmapRenderTarget, ICompatibleDeviceContext>]
internal unsafe partial struct CD2D1BitmapRenderTargetCcw : ID2D1BitmapRenderTarget.Interface
{
    /// <summary>
    /// Hands out the bitmap behind this target as the COM result. Exceptions never cross the COM
    /// boundary here: a bad output pointer or a failing HRESULT from GetIUnknown is caught,
    /// recorded, and returned as that exception's HResult instead of S_OK.
    /// </summary>
    public HRESULT GetBitmap(ID2D1Bitmap** bitmap)
    {
        try
        {
            // The output pointer is checked before anything is written through it. Clearing
            // *bitmap right after that means a caller who ignores the returned HRESULT sees null
            // rather than stale memory if the lookup below fails.
            Validate.IsNotNull(bitmap);
            *bitmap = null;
            // ThrowOnError turns a failing HRESULT into an exception, so COM-level failures take
            // the same catch path as managed ones.
            ComObject.GetIUnknown(GetObject().Bitmap, bitmap).ThrowOnError();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // Recording the exception keeps its details available through ExceptionTunnel; the COM
            // caller itself gets only the numeric HResult on the next line.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    /// <summary>
    /// Factory lookup is shared with other resource wrappers, so it goes through CD2D1ResourceCcw
    /// rather than the render-target helpers.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1BitmapRenderTargetCcw>(ref this, factory);
    }

    /// <summary>
    /// pitch is the byte stride between rows of srcData. For example, a row 100 pixels wide at 4
    /// bytes per pixel needs a pitch of at least 400.
    /// </summary>
    public HRESULT CreateBitmap(
        D2D_SIZE_U size,
        void* srcData,
        uint pitch,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CD2D1RenderTargetCcw.CreateBitmapImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            size,
            srcData,
            pitch,
            bitmapProperties,
            bitmap);
    }

    /// <summary>
    /// Builds a device bitmap from a WIC source via the shared helper and returns it through
    /// bitmap; the properties pointer is passed on unchanged.
    /// </summary>
    public HRESULT CreateBitmapFromWicBitmap(
        IWICBitmapSource* wicBitmapSource,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CD2D1RenderTargetCcw.CreateBitmapFromWicBitmapImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            wicBitmapSource,
            bitmapProperties,
            bitmap);
    }

    /// <summary>
    /// riid names the interface that data points to. In Direct2D, the resulting bitmap shares that
    /// object's storage instead of copying pixels.
    /// </summary>
    public HRESULT CreateSharedBitmap(
        Guid* riid,
        void* data,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CD2D1RenderTargetCcw.CreateSharedBitmapImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            riid,
            data,
            bitmapProperties,
            bitmap);
    }

    /// <summary>
    /// The brush samples the given bitmap. Both property pointers are forwarded as received, so any
    /// handling of null is left to the helper.
    /// </summary>
    public HRESULT CreateBitmapBrush(
        ID2D1Bitmap* bitmap,
        D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1BitmapBrush** bitmapBrush)
    {
        return CD2D1RenderTargetCcw.CreateBitmapBrushImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            bitmap,
            bitmapBrushProperties,
            brushProperties,
            bitmapBrush);
    }

    /// <summary>
    /// DXGI_RGBA has the same four-float r, g, b, a layout that Direct2D uses for colors, so the
    /// pointer can be handed on without conversion.
    /// </summary>
    public HRESULT CreateSolidColorBrush(
        DXGI_RGBA* color,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1SolidColorBrush** solidColorBrush)
    {
        return CD2D1RenderTargetCcw.CreateSolidColorBrushImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            color,
            brushProperties,
            solidColorBrush);
    }

    /// <summary>
    /// gradientStopsCount is the number of D2D1_GRADIENT_STOP entries read from gradientStops. For
    /// example, two stops at positions 0 and 1 describe a simple two-colour ramp, and extendMode
    /// decides what is drawn outside that range.
    /// </summary>
    public HRESULT CreateGradientStopCollection(
        D2D1_GRADIENT_STOP* gradientStops,
        uint gradientStopsCount,
        D2D1_GAMMA colorInterpolationGamma,
        D2D1_EXTEND_MODE extendMode,
        ID2D1GradientStopCollection** gradientStopCollection)
    {
        return CD2D1RenderTargetCcw.CreateGradientStopCollectionImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            gradientStops,
            gradientStopsCount,
            colorInterpolationGamma,
            extendMode,
            gradientStopCollection);
    }

    /// <summary>
    /// The stop collection comes from CreateGradientStopCollection; the brush pairs it with the
    /// start and end points carried in the linear properties.
    /// </summary>
    public HRESULT CreateLinearGradientBrush(
        D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1LinearGradientBrush** linearGradientBrush)
    {
        return CD2D1RenderTargetCcw.CreateLinearGradientBrushImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            linearGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            linearGradientBrush);
    }

    /// <summary>
    /// The radial properties carry the centre, the gradient origin offset and the two radii that
    /// the stop positions are spread across.
    /// </summary>
    public HRESULT CreateRadialGradientBrush(
        D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1RadialGradientBrush** radialGradientBrush)
    {
        return CD2D1RenderTargetCcw.CreateRadialGradientBrushImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            radialGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            radialGradientBrush);
    }

    /// <summary>
    /// Under Direct2D's contract, the new target shares this target's device. When both desiredSize
    /// and desiredPixelSize are null, it is given the same size as this target.
    /// </summary>
    public HRESULT CreateCompatibleRenderTarget(
        D2D_SIZE_F* desiredSize,
        D2D_SIZE_U* desiredPixelSize,
        D2D1_PIXEL_FORMAT* desiredFormat,
        D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
        ID2D1BitmapRenderTarget** bitmapRenderTarget)
    {
        return CD2D1RenderTargetCcw.CreateCompatibleRenderTargetImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            desiredSize,
            desiredPixelSize,
            desiredFormat,
            options,
            bitmapRenderTarget);
    }

    /// <summary>
    /// In Direct2D a null size lets the layer grow as needed to fit the content it is later pushed
    /// with.
    /// </summary>
    public HRESULT CreateLayer(
        D2D_SIZE_F* size,
        ID2D1Layer** layer)
    {
        return CD2D1RenderTargetCcw.CreateLayerImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            size,
            layer);
    }

    public HRESULT CreateMesh(ID2D1Mesh** mesh)
    {
        return CD2D1RenderTargetCcw.CreateMeshImpl<CD2D1BitmapRenderTargetCcw>(ref this, mesh);
    }

    /// <summary>
    /// The drawing methods from here on return nothing, so they cannot report a failure directly.
    /// In Direct2D's model, drawing errors surface through the HRESULT of the next Flush or
    /// EndDraw. strokeWidth is measured in device-independent units.
    /// </summary>
    public void DrawLine(
        D2D_POINT_2F point0,
        D2D_POINT_2F point1,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        CD2D1RenderTargetCcw.DrawLineImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            point0,
            point1,
            brush,
            strokeWidth,
            strokeStyle);
    }

    /// <summary>
    /// A null strokeStyle means a plain solid stroke in Direct2D; the rectangle is read through the
    /// pointer, not copied by the signature.
    /// </summary>
    public void DrawRectangle(
        D2D_RECT_F* rect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        CD2D1RenderTargetCcw.DrawRectangleImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            rect,
            brush,
            strokeWidth,
            strokeStyle);
    }

    public void FillRectangle(D2D_RECT_F* rect, ID2D1Brush* brush)
    {
        CD2D1RenderTargetCcw.FillRectangleImpl<CD2D1BitmapRenderTargetCcw>(ref this, rect, brush);
    }

    /// <summary>
    /// The rounded rectangle carries its own x and y corner radii, so corners can be elliptical
    /// rather than circular.
    /// </summary>
    public void DrawRoundedRectangle(
        D2D1_ROUNDED_RECT* roundedRect,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        CD2D1RenderTargetCcw.DrawRoundedRectangleImpl<CD2D1BitmapRenderTargetCcw>(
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
        CD2D1RenderTargetCcw.FillRoundedRectangleImpl<CD2D1BitmapRenderTargetCcw>(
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
        CD2D1RenderTargetCcw.DrawEllipseImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            ellipse,
            brush,
            strokeWidth,
            strokeStyle);
    }

    public void FillEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush)
    {
        CD2D1RenderTargetCcw.FillEllipseImpl<CD2D1BitmapRenderTargetCcw>(ref this, ellipse, brush);
    }

    /// <summary>
    /// The geometry's outline is stroked in the space set by the current transform; strokeWidth
    /// scales with that transform.
    /// </summary>
    public void DrawGeometry(
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        float strokeWidth,
        ID2D1StrokeStyle* strokeStyle)
    {
        CD2D1RenderTargetCcw.DrawGeometryImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            geometry,
            brush,
            strokeWidth,
            strokeStyle);
    }

    /// <summary>
    /// opacityBrush may be null; when one is given, Direct2D uses its alpha to mask the fill
    /// painted by brush.
    /// </summary>
    public void FillGeometry(
        ID2D1Geometry* geometry,
        ID2D1Brush* brush,
        ID2D1Brush* opacityBrush)
    {
        CD2D1RenderTargetCcw.FillGeometryImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            geometry,
            brush,
            opacityBrush);
    }

    public void FillMesh(ID2D1Mesh* mesh, ID2D1Brush* brush)
    {
        CD2D1RenderTargetCcw.FillMeshImpl<CD2D1BitmapRenderTargetCcw>(ref this, mesh, brush);
    }

    public void FillOpacityMask(
        ID2D1Bitmap* opacityMask,
        ID2D1Brush* brush,
        D2D1_OPACITY_MASK_CONTENT content,
        D2D_RECT_F* destinationRectangle,
        D2D_RECT_F* sourceRectangle)
    {
        CD2D1RenderTargetCcw.FillOpacityMaskImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            opacityMask,
            brush,
            destinationRectangle,
            sourceRectangle);
    }

    /// <summary>
    /// The cast relies on the two enums sharing values for the modes this interface allows: nearest
    /// neighbour is 0 and linear is 1 in both, so a 1 arrives as linear. The trailing null fills
    /// the helper's extra final argument, which this older interface has no parameter for.
    /// </summary>
    public void DrawBitmap(
        ID2D1Bitmap* bitmap,
        D2D_RECT_F* destinationRectangle,
        float opacity,
        D2D1_BITMAP_INTERPOLATION_MODE interpolationMode,
        D2D_RECT_F* sourceRectangle)
    {
        CD2D1RenderTargetCcw.DrawBitmapImpl<CD2D1BitmapRenderTargetCcw>(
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
        CD2D1RenderTargetCcw.DrawTextImpl<CD2D1BitmapRenderTargetCcw>(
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
    /// origin places the layout's top-left corner, in the space given by the current transform.
    /// </summary>
    public void DrawTextLayout(
        D2D_POINT_2F origin,
        IDWriteTextLayout* textLayout,
        ID2D1Brush* defaultFillBrush,
        D2D1_DRAW_TEXT_OPTIONS options)
    {
        CD2D1RenderTargetCcw.DrawTextLayoutImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            origin,
            textLayout,
            defaultFillBrush,
            options);
    }

    /// <summary>
    /// The helper also takes a glyph run description, which this interface cannot supply, so null
    /// is passed in its place.
    /// </summary>
    public void DrawGlyphRun(
        D2D_POINT_2F baselineOrigin,
        DWRITE_GLYPH_RUN* glyphRun,
        ID2D1Brush* foregroundBrush,
        DWRITE_MEASURING_MODE measuringMode)
    {
        CD2D1RenderTargetCcw.DrawGlyphRunImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            baselineOrigin,
            glyphRun,
            null,
            foregroundBrush,
            measuringMode);
    }

    /// <summary>
    /// The transform applies to every later drawing call until it is changed. SaveDrawingState
    /// captures it together with the antialias modes and tags.
    /// </summary>
    public void SetTransform(D2D_MATRIX_3X2_F* transform)
    {
        CD2D1RenderTargetCcw.SetTransformImpl<CD2D1BitmapRenderTargetCcw>(ref this, transform);
    }

    public void GetTransform(D2D_MATRIX_3X2_F* transform)
    {
        CD2D1RenderTargetCcw.GetTransformImpl<CD2D1BitmapRenderTargetCcw>(ref this, transform);
    }

    /// <summary>
    /// The antialias mode affects geometry and shapes only; text uses the separate text antialias
    /// mode set below.
    /// </summary>
    public void SetAntialiasMode(D2D1_ANTIALIAS_MODE antialiasMode)
    {
        CD2D1RenderTargetCcw.SetAntialiasModeImpl<CD2D1BitmapRenderTargetCcw>(ref this, antialiasMode);
    }

    public D2D1_ANTIALIAS_MODE GetAntialiasMode()
    {
        return CD2D1RenderTargetCcw.GetAntialiasModeImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    public void SetTextAntialiasMode(D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode)
    {
        CD2D1RenderTargetCcw.SetTextAntialiasModeImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            textAntialiasMode);
    }

    public D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode()
    {
        return CD2D1RenderTargetCcw.GetTextAntialiasModeImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// In Direct2D, a null value here returns text rendering to its defaults.
    /// </summary>
    public void SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams)
    {
        CD2D1RenderTargetCcw.SetTextRenderingParamsImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            textRenderingParams);
    }

    public void GetTextRenderingParams(IDWriteRenderingParams** textRenderingParams)
    {
        CD2D1RenderTargetCcw.GetTextRenderingParamsImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            textRenderingParams);
    }

    /// <summary>
    /// The two tags are attached to the drawing calls that follow. Flush and EndDraw report the
    /// tags in effect when a failure occurred, which narrows down which call failed.
    /// </summary>
    public void SetTags(ulong tag1, ulong tag2)
    {
        CD2D1RenderTargetCcw.SetTagsImpl<CD2D1BitmapRenderTargetCcw>(ref this, tag1, tag2);
    }

    public void GetTags(ulong* tag1, ulong* tag2)
    {
        CD2D1RenderTargetCcw.GetTagsImpl<CD2D1BitmapRenderTargetCcw>(ref this, tag1, tag2);
    }

    /// <summary>
    /// Each PushLayer needs a matching PopLayer. Layers and axis-aligned clips nest, so they must
    /// be popped in the reverse order of pushing.
    /// </summary>
    public void PushLayer(D2D1_LAYER_PARAMETERS* layerParameters, ID2D1Layer* layer)
    {
        CD2D1RenderTargetCcw.PushLayerImpl<CD2D1BitmapRenderTargetCcw>(ref this, layerParameters, layer);
    }

    public void PopLayer()
    {
        CD2D1RenderTargetCcw.PopLayerImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// Flush submits pending drawing without ending the draw session. tag1 and tag2 receive the
    /// tags that were set when an error occurred.
    /// </summary>
    public HRESULT Flush(ulong* tag1, ulong* tag2)
    {
        return CD2D1RenderTargetCcw.FlushImpl<CD2D1BitmapRenderTargetCcw>(ref this, tag1, tag2);
    }

    /// <summary>
    /// The state block is filled with this target's current transform, antialias modes, tags and
    /// text parameters, which RestoreDrawingState later applies back.
    /// </summary>
    public void SaveDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
    {
        CD2D1RenderTargetCcw.SaveDrawingStateImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            drawingStateBlock);
    }

    public void RestoreDrawingState(ID2D1DrawingStateBlock* drawingStateBlock)
    {
        CD2D1RenderTargetCcw.RestoreDrawingStateImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            drawingStateBlock);
    }

    /// <summary>
    /// The clip rectangle is mapped through the current transform. If that transform rotates or
    /// skews, Direct2D clips to the bounding box of the transformed rectangle instead.
    /// </summary>
    public void PushAxisAlignedClip(
        D2D_RECT_F* clipRect,
        D2D1_ANTIALIAS_MODE antialiasMode)
    {
        CD2D1RenderTargetCcw.PushAxisAlignedClipImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            clipRect,
            antialiasMode);
    }

    public void PopAxisAlignedClip()
    {
        CD2D1RenderTargetCcw.PopAxisAlignedClipImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// A null clearColor clears to transparent black in Direct2D; the clear stays inside any pushed
    /// axis-aligned clip.
    /// </summary>
    public void Clear(DXGI_RGBA* clearColor)
    {
        CD2D1RenderTargetCcw.ClearImpl<CD2D1BitmapRenderTargetCcw>(ref this, clearColor);
    }

    /// <summary>
    /// Direct2D requires BeginDraw before any drawing and a matching EndDraw afterwards, with no
    /// nesting of draw sessions.
    /// </summary>
    public void BeginDraw()
    {
        CD2D1RenderTargetCcw.BeginDrawImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// EndDraw ends the session and returns the first deferred drawing error, writing the tags in
    /// effect at that error to tag1 and tag2.
    /// </summary>
    public HRESULT EndDraw(ulong* tag1, ulong* tag2)
    {
        return CD2D1RenderTargetCcw.EndDrawImpl<CD2D1BitmapRenderTargetCcw>(ref this, tag1, tag2);
    }

    public D2D1_PIXEL_FORMAT GetPixelFormat()
    {
        return CD2D1RenderTargetCcw.GetPixelFormatImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// DPI sets the scale between device-independent units and pixels, which changes what GetSize
    /// reports relative to GetPixelSize.
    /// </summary>
    public void SetDpi(float dpiX, float dpiY)
    {
        CD2D1RenderTargetCcw.SetDpiImpl<CD2D1BitmapRenderTargetCcw>(ref this, dpiX, dpiY);
    }

    public void GetDpi(float* dpiX, float* dpiY)
    {
        CD2D1RenderTargetCcw.GetDpiImpl<CD2D1BitmapRenderTargetCcw>(ref this, dpiX, dpiY);
    }

    /// <summary>
    /// Size is in device-independent units, equal to pixels × 96 / DPI. For example, 200 × 100
    /// pixels at 192 DPI gives 100 × 50.
    /// </summary>
    public D2D_SIZE_F GetSize()
    {
        return CD2D1RenderTargetCcw.GetSizeImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    public D2D_SIZE_U GetPixelSize()
    {
        return CD2D1RenderTargetCcw.GetPixelSizeImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// The limit applies separately to the width and the height of any bitmap created for this
    /// target.
    /// </summary>
    public uint GetMaximumBitmapSize()
    {
        return CD2D1RenderTargetCcw.GetMaximumBitmapSizeImpl<CD2D1BitmapRenderTargetCcw>(ref this);
    }

    /// <summary>
    /// Reports whether this target could satisfy the given properties, such as its pixel format and
    /// usage, without creating anything.
    /// </summary>
    public BOOL IsSupported(D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties)
    {
        return CD2D1RenderTargetCcw.IsSupportedImpl<CD2D1BitmapRenderTargetCcw>(
            ref this,
            renderTargetProperties);
    }

    /// <summary>
    /// Takes the same parameters as CreateBitmap and calls it directly, so changes to bitmap
    /// creation belong in the public method or its helper, not here.
    /// </summary>
    private HRESULT CreateBitmap1(
        D2D_SIZE_U size,
        void* srcData,
        uint pitch,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateBitmap(size, srcData, pitch, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Delegates to CreateBitmapFromWicBitmap with the same arguments and returns its HRESULT
    /// unchanged.
    /// </summary>
    private HRESULT CreateBitmapFromWicBitmap1(
        IWICBitmapSource* wicBitmapSource,
        D2D1_BITMAP_PROPERTIES* bitmapProperties,
        ID2D1Bitmap** bitmap)
    {
        return CreateBitmapFromWicBitmap(wicBitmapSource, bitmapProperties, bitmap);
    }

    /// <summary>
    /// Delegates to CreateBitmapBrush with the same arguments and returns its HRESULT unchanged.
    /// </summary>
    private HRESULT CreateBitmapBrush2(
        ID2D1Bitmap* bitmap,
        D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1BitmapBrush** bitmapBrush)
    {
        return CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);
    }

    private HRESULT CreateSolidColorBrush1(
        DXGI_RGBA* color,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1SolidColorBrush** solidColorBrush)
    {
        return CreateSolidColorBrush(color, brushProperties, solidColorBrush);
    }

    /// <summary>
    /// Passes all five arguments, including the stop count, straight to
    /// CreateGradientStopCollection.
    /// </summary>
    private HRESULT CreateGradientStopCollection1(
        D2D1_GRADIENT_STOP* gradientStops,
        uint gradientStopsCount,
        D2D1_GAMMA colorInterpolationGamma,
        D2D1_EXTEND_MODE extendMode,
        ID2D1GradientStopCollection** gradientStopCollection)
    {
        return CreateGradientStopCollection(
            gradientStops,
            gradientStopsCount,
            colorInterpolationGamma,
            extendMode,
            gradientStopCollection);
    }

    private HRESULT CreateLinearGradientBrush1(
        D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1LinearGradientBrush** linearGradientBrush)
    {
        return CreateLinearGradientBrush(
            linearGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            linearGradientBrush);
    }

    private HRESULT CreateRadialGradientBrush1(
        D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties,
        D2D1_BRUSH_PROPERTIES* brushProperties,
        ID2D1GradientStopCollection* gradientStopCollection,
        ID2D1RadialGradientBrush** radialGradientBrush)
    {
        return CreateRadialGradientBrush(
            radialGradientBrushProperties,
            brushProperties,
            gradientStopCollection,
            radialGradientBrush);
    }

    /// <summary>
    /// Delegates to CreateCompatibleRenderTarget with the same arguments; the new target comes back
    /// through bitmapRenderTarget.
    /// </summary>
    private HRESULT CreateCompatibleRenderTarget5(
        D2D_SIZE_F* desiredSize,
        D2D_SIZE_U* desiredPixelSize,
        D2D1_PIXEL_FORMAT* desiredFormat,
        D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options,
        ID2D1BitmapRenderTarget** bitmapRenderTarget)
    {
        return CreateCompatibleRenderTarget(
            desiredSize,
            desiredPixelSize,
            desiredFormat,
            options,
            bitmapRenderTarget);
    }

    /// <summary>
    /// Delegates to CreateLayer, so a null size behaves as it does in the public method.
    /// </summary>
    private HRESULT CreateLayer2(
        D2D_SIZE_F* size,
        ID2D1Layer** layer)
    {
        return CreateLayer(size, layer);
    }
}
