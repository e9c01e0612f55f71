/*
 * Fills areas with a repeating 8×8 hatch pattern defined by a hatch style, a foreground color and
 * a background color. GDI+ draws the pattern into a bitmap, which is converted to premultiplied
 * BGRA and uploaded as a Direct2D bitmap. That bitmap is wrapped in a bitmap brush that tiles it.
 * When properties change, the existing brush is kept and the new pattern is copied into its bitmap
 * rather than creating a new brush. The defaults are a 50% hatch in black on white.
 */
using System;
using System.Windows;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Drawing;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

internal sealed class HatchBrush : Brush
{
    public static readonly DependencyProperty BackgroundColorProperty =
        DependencyProperty.Register(
            nameof(BackgroundColor),
            typeof(ColorRgba128Float),
            typeof(HatchBrush),
            new PropertyMetadata((ColorRgba128Float)SrgbColors.White));

    public static readonly DependencyProperty ForegroundColorProperty =
        DependencyProperty.Register(
            nameof(ForegroundColor),
            typeof(ColorRgba128Float),
            typeof(HatchBrush),
            new PropertyMetadata((ColorRgba128Float)SrgbColors.Black));

    public static readonly DependencyProperty HatchStyleProperty =
        DependencyProperty.Register(
            nameof(HatchStyle),
            typeof(HatchStyle),
            typeof(HatchBrush),
            new PropertyMetadata(HatchStyle.Percent50));

    public HatchBrush()
    {
    }

    /// <summary>
    /// Leaves BackgroundColor at its white default.
    /// </summary>
    public HatchBrush(HatchStyle hatchStyle, ColorRgba128Float foregroundColor)
    {
        this.HatchStyle = hatchStyle;
        this.ForegroundColor = foregroundColor;
    }

    public HatchBrush(HatchStyle hatchStyle, ColorRgba128Float foregroundColor, ColorRgba128Float backgroundColor)
    {
        this.HatchStyle = hatchStyle;
        this.ForegroundColor = foregroundColor;
        this.BackgroundColor = backgroundColor;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new HatchBrush();
    }

    protected override IDeviceBrush CreateDirect2DResource(IServiceProvider services)
    {
        IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();

        using IBitmap<ColorPbgra32> hatchBitmapPbgra32 = this.CreateHatchBitmapPbgra32();

        using IDeviceBitmap hatchDeviceBitmap = deviceContext.CreateBitmap(hatchBitmapPbgra32);

        // Wrap in both directions repeats the 8×8 tile across the filled area, and
        // nearest-neighbor sampling keeps the hatch pixels sharp when scaled.
        BitmapBrushProperties bitmapBrushProperties = new BitmapBrushProperties(ExtendMode.Wrap, ExtendMode.Wrap, InterpolationMode.NearestNeighbor);
        BrushProperties brushProperties = this.GetDirect2DBrushProperties();

        return deviceContext.CreateBitmapBrush(hatchDeviceBitmap, bitmapBrushProperties, brushProperties);
    }

    /// <summary>
    /// Always true: every pattern is 8×8, so a new one fits the existing device bitmap and
    /// UpdateDirect2DResource can overwrite it in place.
    /// </summary>
    protected override bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion)
    {
        return true;
    }

    protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceBrush resource)
    {
        IBitmapBrush brush = (IBitmapBrush)resource;

        IBitmap<ColorPbgra32> hatchBitmapPbgra32 = this.CreateHatchBitmapPbgra32();
        using (hatchBitmapPbgra32)
        {
            IDeviceBitmap deviceBitmap = brush.GetBitmap().NotNull();
            using (deviceBitmap)
            {
                // Null rectangles copy the whole 8×8 source over the whole destination bitmap.
                deviceBitmap.CopyFromBitmap(
                    null,
                    hatchBitmapPbgra32,
                    null);
            }
        }
    }

    internal IBitmap<ColorPbgra32> CreateHatchBitmapPbgra32()
    {
        // Checks that the caller is on the object's owning thread before its properties are read.
        this.VerifyAccess();
        using ILockedBitmap<ColorBgra32> hatchBitmapBgra32 = this.CreateHatchBitmapBgra32();
        // GDI+ writes straight-alpha BGRA, while the Direct2D bitmap is made from premultiplied
        // pixels, so the result is converted to ColorPbgra32.
        return hatchBitmapBgra32.CreateFormatConverter<ColorPbgra32>().ToBitmap<ColorPbgra32>();
    }

    internal ILockedBitmap<ColorBgra32> CreateHatchBitmapBgra32()
    {
        var gdipHatchStyle = HatchStyle;

        // Float channels become GDI+ byte colors, with halfway values rounded away from zero.
        System.Drawing.Color gdipForeColor = ColorRgba128FloatExtensions.ToGdipColor(this.ForegroundColor, MidpointRounding.AwayFromZero);
        System.Drawing.Color gdipBackColor = ColorRgba128FloatExtensions.ToGdipColor(this.BackgroundColor, MidpointRounding.AwayFromZero);

        return CreateHatchBitmap(gdipHatchStyle, gdipForeColor, gdipBackColor);
    }

    private static unsafe ILockedBitmap<ColorBgra32> CreateHatchBitmap(System.Drawing.Drawing2D.HatchStyle gdipHatchStyle, System.Drawing.Color foreColor, System.Drawing.Color backColor)
    {
        // The GDI+ bitmap below is built over this buffer, using its BufferStride so the rows line
        // up. Its drawing therefore lands directly in lockedBitmap.
        ILockedBitmap<ColorBgra32> lockedBitmap = BitmapAllocator.Allocate<ColorBgra32>(8, 8, BitmapAllocationOptions.ZeroInitialize);

        using System.Drawing.Bitmap gdipBitmap = new System.Drawing.Bitmap(
            8,
            8,
            lockedBitmap.BufferStride,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb,
            (IntPtr)lockedBitmap.Buffer);

        using System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(gdipBitmap);
        // SourceCopy writes the brush colors, alpha included, as they are instead of blending them
        // over the zeroed pixels, so translucent colors keep their own alpha.
        g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;

        using System.Drawing.Drawing2D.HatchBrush hatchBrush = new System.Drawing.Drawing2D.HatchBrush(gdipHatchStyle, foreColor, backColor);
        g.FillRectangle(hatchBrush, new System.Drawing.Rectangle(0, 0, 8, 8));

        // Only the GDI+ wrappers are disposed at the end of scope; the pixels they drew belong to
        // lockedBitmap, which the caller must dispose.
        return lockedBitmap;
    }

    public ColorRgba128Float BackgroundColor
    {
        get
        {
            return (ColorRgba128Float)GetValue(BackgroundColorProperty).NotNull();
        }
        set
        {
            this.SetValue(BackgroundColorProperty, value);
        }
    }

    public ColorRgba128Float ForegroundColor
    {
        get
        {
            return (ColorRgba128Float)GetValue(ForegroundColorProperty).NotNull();
        }
        set
        {
            this.SetValue(ForegroundColorProperty, value);
        }
    }

    public HatchStyle HatchStyle
    {
        get
        {
            return (HatchStyle)GetValue(HatchStyleProperty).NotNull();
        }
        set
        {
            this.SetValue(HatchStyleProperty, value.GetBoxed());
        }
    }
}
