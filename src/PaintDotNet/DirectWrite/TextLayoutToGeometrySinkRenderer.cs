/*
 * Collects a DirectWrite text layout's output as Direct2D geometries by acting as its text
 * renderer. Each glyph run becomes a path geometry filled from the font face's glyph outlines.
 * Each underline or strikethrough becomes a rectangle geometry. Each of these is moved to its
 * baseline origin and appended to the list the caller passed in, in the order the layout issues
 * the draw calls. The transform, pixels-per-DIP and pixel-snapping answers are fixed at
 * construction and returned unchanged to the layout. Inline objects add nothing.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite;

internal sealed class TextLayoutToGeometrySinkRenderer
    : RefTrackedObject,
    ITextRenderer
{
    private IDirect2DFactory factory;
    private readonly bool isPixelSnappingDisabled;
    private readonly Matrix3x2Float transform;
    private readonly float pixelsPerDip;
    private readonly IList<IGeometry> geometriesResult;

    public TextLayoutToGeometrySinkRenderer(
        IDirect2DFactory factory,
        bool isPixelSnappingDisabled,
        Matrix3x2Float transform,
        float pixelsPerDip,
        IList<IGeometry> geometriesResult)
    {
        // Holds its own reference to the factory, which Dispose releases, so the renderer does not
        // depend on the caller keeping theirs.
        this.factory = factory.CreateRef();
        this.isPixelSnappingDisabled = isPixelSnappingDisabled;
        this.transform = transform;
        this.pixelsPerDip = pixelsPerDip;
        this.geometriesResult = geometriesResult;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref factory, disposing);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Every caller disposes its temporary geometry once this returns, so the list must get a
    /// reference of its own. At a zero origin that is a new reference to the same geometry.
    /// Otherwise it is a translated wrapper, so an origin of (10, 24) shifts every point by +10 in
    /// x and +24 in y.
    /// </summary>
    private void AddGeometry(IGeometry geometry, Point2Float origin)
    {
        if (origin.IsZero)
        {
            geometriesResult.Add(geometry.CreateRef());
        }
        else
        {
            var translateTransform = Matrix3x2Float.Translation(origin);
            var transformedGeometry = factory.CreateTransformedGeometry(geometry, in translateTransform);
            geometriesResult.Add(transformedGeometry);
        }
    }

    public Matrix3x2Float GetCurrentTransform(object? clientDrawingContext)
    {
        return transform;
    }

    public float GetPixelsPerDip(object? clientDrawingContext)
    {
        return pixelsPerDip;
    }

    public bool IsPixelSnappingDisabled(object? clientDrawingContext)
    {
        return isPixelSnappingDisabled;
    }

    public void DrawGlyphRun(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        TextMeasuringMode measuringMode,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IObjectRef? clientDrawingEffect)
    {
        // Disposed when the method ends, after AddGeometry has stored its own reference.
        using var pathGeometry = factory.CreatePathGeometry();
        using (var geometrySink = pathGeometry.Open())
        {
            // The outline is built relative to a baseline at (0, 0), and AddGeometry applies the
            // real origin afterwards. An odd bidi level marks right-to-left text: level 1 is
            // right-to-left and level 2 is left-to-right.
            glyphRun.FontFace.GetGlyphRunOutline(
                glyphRun.FontEmSize,
                glyphRun.GlyphIndices,
                glyphRun.GlyphAdvances,
                glyphRun.GlyphOffsets,
                glyphRun.IsSideways,
                (glyphRun.BidiLevel % 2) != 0,
                geometrySink);

            // The sink is closed, and its using block ends, before the geometry is handed to
            // AddGeometry.
            geometrySink.Close();
        }

        AddGeometry(pathGeometry, baselineOrigin);
    }

    public void DrawInlineObject(
        object? clientDrawingContext,
        Point2Float origin,
        GlyphOrientationAngle orientationAngle,
        IInlineObject inlineObject,
        bool isSideways,
        bool isRightToLeft,
        IObjectRef? clientDrawingEffect)
    {
        return;
    }

    public void DrawStrikethrough(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextStrikethrough strikethrough,
        IObjectRef? clientDrawingEffect)
    {
        // The rectangle is relative to the baseline origin, and a positive Offset lies below the
        // baseline. With offset -5, thickness 1 and width 40, it spans x 0 to 40 and y -5 to -4
        // before the translation.
        var rect = new RectFloat(x: 0, strikethrough.Offset, strikethrough.Width, strikethrough.Thickness);
        using var rectangleGeometry = factory.CreateRectangleGeometry(rect);
        AddGeometry(rectangleGeometry, baselineOrigin);
    }

    public void DrawUnderline(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextUnderline underline,
        IObjectRef? clientDrawingEffect)
    {
        // Built the same way as the strikethrough: it starts at x 0, its top is at Offset below
        // the baseline, and it is Thickness tall.
        var rect = new RectFloat(x: 0, underline.Offset, underline.Width, underline.Thickness);
        using var rectangleGeometry = factory.CreateRectangleGeometry(rect);
        AddGeometry(rectangleGeometry, baselineOrigin);
    }

    /// <summary>
    /// The explicit interface members only forward to the public methods of the same name, so
    /// behaviour is the same through either path.
    /// </summary>
    void ITextRenderer.DrawGlyphRun(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        TextMeasuringMode measuringMode,
        in GlyphRun glyphRun,
        in GlyphRunDescription glyphRunDescription,
        IObjectRef? clientDrawingEffect)
    {
        DrawGlyphRun(clientDrawingContext, baselineOrigin, orientationAngle, measuringMode, in glyphRun, in glyphRunDescription, clientDrawingEffect);
    }

    void ITextRenderer.DrawStrikethrough(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextStrikethrough strikethrough,
        IObjectRef? clientDrawingEffect)
    {
        DrawStrikethrough(clientDrawingContext, baselineOrigin, orientationAngle, in strikethrough, clientDrawingEffect);
    }

    void ITextRenderer.DrawUnderline(
        object? clientDrawingContext,
        Point2Float baselineOrigin,
        GlyphOrientationAngle orientationAngle,
        in TextUnderline underline,
        IObjectRef? clientDrawingEffect)
    {
        DrawUnderline(clientDrawingContext, baselineOrigin, orientationAngle, in underline, clientDrawingEffect);
    }
}
