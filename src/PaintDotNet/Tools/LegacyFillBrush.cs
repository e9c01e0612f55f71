using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Drawing.Drawing2D;
using SD = System.Drawing;

namespace PaintDotNet.Tools;

/// <summary>
/// The fill of the brush-based tools as the brush settings give it: a solid colour (the
/// foreground), a hatch pattern of foreground over background (the 8×8 patterns of GDI+'s hatch
/// brushes, repeating from the canvas origin), or nothing. It never changes once made, so it is
/// always frozen.
/// </summary>
internal sealed class LegacyFillBrush
{
    private const int hatchEdge = 8;

    public LegacyFillBrush(BrushFillType fillType, HatchStyle hatchStyle, ColorBgra32 foregroundColor, ColorBgra32 backgroundColor)
    {
        this.FillType = fillType;
        this.HatchStyle = hatchStyle;
        this.ForegroundColor = foregroundColor;
        this.BackgroundColor = backgroundColor;
    }

    public BrushFillType FillType { get; }

    public HatchStyle HatchStyle { get; }

    public ColorBgra32 ForegroundColor { get; }

    public ColorBgra32 BackgroundColor { get; }

    public bool IsFrozen => true;

    public LegacyFillBrush EnsureFrozen() => this;

    /// <summary>
    /// The fill over a canvas of the given size.
    /// </summary>
    public IBitmapSource<ColorBgra32> CreateSource(SizeInt32 size)
    {
        return this.FillType switch
        {
            BrushFillType.Solid => new TileSource(size, [this.ForegroundColor], 1),
            BrushFillType.Hatch => new TileSource(size, CreateHatchTile(), hatchEdge),
            BrushFillType.None => new TileSource(size, [default], 1),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(this.FillType, nameof(this.FillType))
        };
    }

    /// <summary>
    /// One tile of the hatch, as GDI+ draws it.
    /// </summary>
    private ColorBgra32[] CreateHatchTile()
    {
        ColorBgra32[] tile = new ColorBgra32[hatchEdge * hatchEdge];

        using SD.Bitmap bitmap = new(hatchEdge, hatchEdge, SD.Imaging.PixelFormat.Format32bppArgb);

        using (SD.Graphics g = SD.Graphics.FromImage(bitmap))
        using (HatchBrush hatchBrush = new(this.HatchStyle, this.ForegroundColor, this.BackgroundColor))
        {
            g.CompositingMode = CompositingMode.SourceCopy;
            g.FillRectangle(hatchBrush, 0, 0, hatchEdge, hatchEdge);
        }

        for (int y = 0; y < hatchEdge; ++y)
        {
            for (int x = 0; x < hatchEdge; ++x)
            {
                tile[(y * hatchEdge) + x] = bitmap.GetPixel(x, y);
            }
        }

        return tile;
    }

    /// <summary>
    /// A square tile repeated over the canvas from its origin.
    /// </summary>
    private sealed class TileSource
        : BitmapSourceBase<ColorBgra32>
    {
        private readonly ColorBgra32[] tile;
        private readonly int edge;

        public TileSource(SizeInt32 size, ColorBgra32[] tile, int edge)
            : base(size)
        {
            this.tile = tile;
            this.edge = edge;
        }

        protected override unsafe void OnCopyPixels(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
        {
            if (this.edge == 1)
            {
                dst.Fill(this.tile[0]);
                return;
            }

            for (int y = 0; y < dst.Height; ++y)
            {
                ColorBgra32* pRow = (ColorBgra32*)((byte*)dst.Ptr + ((long)y * dst.Stride));
                int tileRow = ((srcOffset.Y + y) % this.edge) * this.edge;

                for (int x = 0; x < dst.Width; ++x)
                {
                    pRow[x] = this.tile[tileRow + ((srcOffset.X + x) % this.edge)];
                }
            }
        }
    }
}
