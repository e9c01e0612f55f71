/*
 * Extension helpers over a checkerboard styling service. The Render overloads fill a region with
 * the pattern anchored at origin zero, either with a given tile size or with Medium.
 * CreateBitmapBgr32 wraps the service in a bitmap source that holds no pixels and renders the
 * requested area on each copy. The origin passed to the service is shifted by the copy's source
 * offset, so separately copied tiles line up as one continuous pattern.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.AppModel;

public static class CheckerboardVisualStylingExtensions
{
    /// <summary>
    /// Renders checkerboard into the region, clipped to the region.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="service"/> is <see langword="null"/>.</exception>
    public static void Render(
        this ICheckerboardVisualStyling service,
        RegionPtr<ColorBgr32> region,
        CheckerboardTileSize tileSize)
    {
        Validate.IsNotNull(service, nameof(service));

        // Origin zero ties the pattern's phase to the region's top-left pixel.
        service.Render(region, origin: Point2Int32.Zero, tileSize);
    }

    /// <summary>
    /// Renders checkerboard into the region, clipped to the region, using the medium tile size.
    /// </summary>
    /// <exception cref="ArgumentNullException"><paramref name="service"/> is <see langword="null"/>.</exception>
    public static void Render(this ICheckerboardVisualStyling service, RegionPtr<ColorBgr32> region)
    {
        Validate.IsNotNull(service, nameof(service));

        service.Render(region, origin: Point2Int32.Zero, CheckerboardTileSize.Medium);
    }

    public static IBitmapSource<ColorBgr32> CreateBitmapBgr32(
        this ICheckerboardVisualStyling service,
        SizeInt32 bitmapSize,
        CheckerboardTileSize tileSize)
    {
        // Same as the four-argument overload with no shift of the pattern.
        return CreateBitmapBgr32(service, bitmapSize, tileSize, offset: Point2Int32.Zero);
    }

    public static IBitmapSource<ColorBgr32> CreateBitmapBgr32(
        this ICheckerboardVisualStyling service,
        SizeInt32 bitmapSize,
        CheckerboardTileSize tileSize,
        Point2Int32 offset)
    {
        return new CheckerboardBitmapBgr32(service, bitmapSize, tileSize, offset);
    }

    /// <summary>
    /// Keeps only the service and its settings; pixels are produced fresh for every copy request.
    /// </summary>
    private sealed class CheckerboardBitmapBgr32 : BitmapSourceBase<ColorBgr32>
    {
        private readonly ICheckerboardVisualStyling service;
        private readonly CheckerboardTileSize tileSize;
        private readonly Point2Int32 offset;

        public CheckerboardBitmapBgr32(
            ICheckerboardVisualStyling service,
            SizeInt32 bitmapSize,
            CheckerboardTileSize tileSize,
            Point2Int32 offset)
            : base(bitmapSize)
        {
            this.service = service;
            this.tileSize = tileSize;
            this.offset = offset;
        }

        protected override void OnCopyPixels(RegionPtr<ColorBgr32> dst, Point2Int32 srcOffset)
        {
            // The origin is the pattern offset plus the copy's position in the bitmap. For
            // example, offset (3,0) with srcOffset (10,5) renders with origin (13,5), as if that
            // area had been cut from one large checkerboard.
            service.Render(dst, offset + (Vector2Int32)srcOffset, tileSize);
        }
    }
}
