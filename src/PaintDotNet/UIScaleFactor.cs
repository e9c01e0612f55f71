using PaintDotNet.Rendering;
using System.Drawing;

namespace PaintDotNet;

/// <summary>
/// The scale of the user interface: how many pixels a device-independent pixel (a DIP, 1/96 inch)
/// takes at a display's DPI. Sizes in the code are written in DIPs and converted with Current, the
/// scale of the display the program runs on; images drawn for 96 DPI are at Legacy and are
/// rescaled from it.
/// </summary>
public sealed class UIScaleFactor
    : IEquatable<UIScaleFactor>
{
    /// <summary>
    /// The DPI at which a DIP is one pixel.
    /// </summary>
    public const int DefaultDpi = 96;

    private static UIScaleFactor current = new(DefaultDpi);

    /// <summary>
    /// The scale of art drawn for 96 DPI (scale 1).
    /// </summary>
    public static UIScaleFactor Legacy { get; } = new(DefaultDpi);

    /// <summary>
    /// The scale of the display, set once at the start from its DPI (Initialize); 96 DPI until
    /// then.
    /// </summary>
    public static UIScaleFactor Current => current;

    /// <summary>
    /// Sets Current from the DPI of the display.
    /// </summary>
    public static void Initialize(int dpi)
    {
        current = new UIScaleFactor(dpi);
    }

    public UIScaleFactor(int dpi)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(dpi);
        this.Dpi = dpi;
    }

    public int Dpi { get; }

    /// <summary>
    /// Pixels per DIP: 1 at 96 DPI, 1.5 at 144 DPI.
    /// </summary>
    public double Scale => (double)this.Dpi / DefaultDpi;

    public double ConvertDipsToPixels(double dips) => dips * this.Scale;

    public float ConvertDipsToPixels(float dips) => (float)(dips * this.Scale);

    /// <summary>
    /// Rounded to the nearest pixel (halves away from zero).
    /// </summary>
    public int ConvertDipsToPixelsInt(double dips) => (int)Math.Round(dips * this.Scale, MidpointRounding.AwayFromZero);

    public int ConvertDipsToPixelsInt(int dips) => ConvertDipsToPixelsInt((double)dips);

    public SizeInt32 ConvertDipsToPixelsInt(int width, int height) => new(ConvertDipsToPixelsInt(width), ConvertDipsToPixelsInt(height));

    public Size ConvertDipsToPixelsInt(Size dips) => new(ConvertDipsToPixelsInt(dips.Width), ConvertDipsToPixelsInt(dips.Height));

    public SizeInt32 ConvertDipsToPixelsInt(SizeDouble dips) => new(ConvertDipsToPixelsInt(dips.Width), ConvertDipsToPixelsInt(dips.Height));

    public double ConvertPixelsToDips(double pixels) => pixels / this.Scale;

    /// <summary>
    /// A length in pixels at one scale, in pixels at another: an image drawn for 96 DPI takes
    /// 1.5 times as many pixels at 144 DPI.
    /// </summary>
    public static double RescalePixels(double pixels, UIScaleFactor from, UIScaleFactor to)
    {
        ArgumentNullException.ThrowIfNull(from);
        ArgumentNullException.ThrowIfNull(to);
        return pixels * to.Dpi / from.Dpi;
    }

    public static SizeFloat RescalePixels(SizeFloat pixels, UIScaleFactor from, UIScaleFactor to)
    {
        return new SizeFloat((float)RescalePixels(pixels.Width, from, to), (float)RescalePixels(pixels.Height, from, to));
    }

    public static int RescalePixelsInt(int pixels, UIScaleFactor from, UIScaleFactor to)
    {
        return (int)Math.Round(RescalePixels(pixels, from, to), MidpointRounding.AwayFromZero);
    }

    public static SizeInt32 RescalePixelsInt(SizeInt32 pixels, UIScaleFactor from, UIScaleFactor to)
    {
        return new SizeInt32(RescalePixelsInt(pixels.Width, from, to), RescalePixelsInt(pixels.Height, from, to));
    }

    public bool Equals(UIScaleFactor? other) => other is not null && other.Dpi == this.Dpi;

    public override bool Equals(object? obj) => Equals(obj as UIScaleFactor);

    public override int GetHashCode() => this.Dpi;

    public override string ToString() => $"{this.Dpi} DPI ({this.Scale:P0})";
}

/// <summary>
/// dips.ConvertDipsToPixelsInt(): a length in DIPs in pixels at the current scale.
/// </summary>
public static class UIScaleFactorExtensions
{
    public static int ConvertDipsToPixelsInt(this int dips) => UIScaleFactor.Current.ConvertDipsToPixelsInt(dips);
}
