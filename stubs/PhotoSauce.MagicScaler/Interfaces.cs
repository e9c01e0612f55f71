// Stand-in for PhotoSauce.MagicScaler (not served here): its public interfaces and settings types,
// as far as the program uses them.
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace PhotoSauce.MagicScaler;

/// <summary>A source of pixels in one format (a pixel format GUID), read a rectangle at a time.</summary>
public interface IPixelSource
{
    Guid Format { get; }

    int Width { get; }

    int Height { get; }

    void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer);
}

/// <summary>Marker of a kind of metadata that an <see cref="IMetadataSource"/> can hand out.</summary>
public interface IMetadata
{
}

public interface IMetadataSource
{
    bool TryGetMetadata<T>([NotNullWhen(true)] out T? metadata) where T : IMetadata;
}

/// <summary>An embedded ICC colour profile.</summary>
public interface IIccProfileSource : IMetadata
{
    int ProfileLength { get; }

    void CopyProfile(Span<byte> dest);
}

public interface IImageFrame : IDisposable
{
    IPixelSource PixelSource { get; }
}

public interface IImageContainer : IDisposable
{
    string? MimeType { get; }

    int FrameCount { get; }

    IImageFrame GetFrame(int index);
}

/// <summary>Whether resampling blends companded (gamma-encoded) values or linear light.</summary>
public enum GammaMode
{
    Linear,
    Companded,
}

public enum HybridScaleMode
{
    FavorQuality,
    FavorSpeed,
    Turbo,
    Off,
}

public enum CropScaleMode
{
    Crop,
    Max,
    Stretch,
    Pad,
}

public enum ColorProfileMode
{
    Normalize,
    NormalizeAndEmbed,
    Preserve,
    ConvertToSrgb,
    Ignore,
}

public readonly record struct UnsharpMaskSettings(int Amount, double Radius, byte Threshold)
{
    public static readonly UnsharpMaskSettings None = default;
}

/// <summary>The resampling kernel, and a blur factor that widens it (1 = none).</summary>
public readonly struct InterpolationSettings
{
    public static readonly InterpolationSettings Linear = new(new Interpolators.LinearInterpolator());

    public static readonly InterpolationSettings CatmullRom = new(new Interpolators.CubicInterpolator(0, 0.5));

    private readonly double blur;

    public InterpolationSettings(Interpolators.IInterpolator weighting)
        : this(weighting, 1d)
    {
    }

    public InterpolationSettings(Interpolators.IInterpolator weighting, double blur)
    {
        ArgumentNullException.ThrowIfNull(weighting);
        if (blur is < 0.5 or > 1.5)
        {
            throw new ArgumentOutOfRangeException(nameof(blur), "blur must be between 0.5 and 1.5");
        }
        this.WeightingFunction = weighting;
        this.blur = blur;
    }

    /// <summary>Null in the default value: the processor then chooses the kernel itself.</summary>
    public Interpolators.IInterpolator? WeightingFunction { get; }

    public double Blur => this.blur == 0 ? 1d : this.blur;

    public bool IsEmpty => this.WeightingFunction is null;
}

public sealed class ProcessImageSettings
{
    public int Width { get; set; }

    public int Height { get; set; }

    public HybridScaleMode HybridMode { get; set; } = HybridScaleMode.FavorQuality;

    public GammaMode BlendingMode { get; set; } = GammaMode.Linear;

    public CropScaleMode ResizeMode { get; set; } = CropScaleMode.Crop;

    public bool Sharpen { get; set; } = true;

    public UnsharpMaskSettings UnsharpMask { get; set; }

    public InterpolationSettings Interpolation { get; set; }

    public ColorProfileMode ColorProfileMode { get; set; } = ColorProfileMode.Normalize;
}
