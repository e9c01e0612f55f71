/*
 * Holds a raw codec's report of which development settings it accepts, as private readonly fields
 * with one read-only property each. No property computes anything: each returns its field
 * unchanged, except the two codec version numbers, which are stored as uint and cast to int on the
 * way out. The struct declares no constructor, so its values come only from the native copy
 * described in its summary.
 */
namespace PaintDotNet.Imaging;

/// <summary>
/// Which development operations a raw codec supports, and how far. Fields follow the native
/// WICRawCapabilitiesInfo in order and size, as <see cref="WICDevelopRaw.RawCapabilitiesInfo"/>
/// bit-casts the native struct into this one.
/// </summary>
public readonly struct RawCapabilitiesInfo
{
    /// <summary>
    /// The size field opens the struct as it opens the native one; no property exposes it, but
    /// removing it would shift every later field off its native offset.
    /// </summary>
    private readonly uint cbSize;
    private readonly uint codecMajorVersion;
    private readonly uint codecMinorVersion;
    private readonly RawCapabilities exposureCompensationSupport;
    private readonly RawCapabilities contrastSupport;
    private readonly RawCapabilities rgbWhitePointSupport;
    private readonly RawCapabilities namedWhitePointSupport;
    /// <summary>
    /// Unlike its neighbours, this field is a NamedWhitePoint set rather than a RawCapabilities
    /// level, and it sits between the named and Kelvin support levels to keep the native order.
    /// </summary>
    private readonly NamedWhitePoint namedWhitePointSupportMask;
    private readonly RawCapabilities kelvinWhitePointSupport;
    private readonly RawCapabilities gammaSupport;
    private readonly RawCapabilities tintSupport;
    private readonly RawCapabilities saturationSupport;
    private readonly RawCapabilities sharpnessSupport;
    private readonly RawCapabilities noiseReductionSupport;
    private readonly RawCapabilities destinationColorProfileSupport;
    private readonly RawCapabilities toneCurveSupport;
    /// <summary>
    /// Rotation has its own capability type, RawRotationCapabilities, in place of RawCapabilities.
    /// </summary>
    private readonly RawRotationCapabilities rotationSupport;
    private readonly RawCapabilities renderModeSupport;

    public int CodecMajorVersion => (int)this.codecMajorVersion;

    public int CodecMinorVersion => (int)this.codecMinorVersion;

    public RawCapabilities ExposureCompensationSupport => this.exposureCompensationSupport;

    public RawCapabilities ContrastSupport => this.contrastSupport;

    public RawCapabilities RgbWhitePointSupport => this.rgbWhitePointSupport;

    public RawCapabilities NamedWhitePointSupport => this.namedWhitePointSupport;

    /// <summary>The named white points the codec accepts.</summary>
    public NamedWhitePoint NamedWhitePointSupportMask => this.namedWhitePointSupportMask;

    public RawCapabilities KelvinWhitePointSupport => this.kelvinWhitePointSupport;

    public RawCapabilities GammaSupport => this.gammaSupport;

    public RawCapabilities TintSupport => this.tintSupport;

    public RawCapabilities SaturationSupport => this.saturationSupport;

    public RawCapabilities SharpnessSupport => this.sharpnessSupport;

    public RawCapabilities NoiseReductionSupport => this.noiseReductionSupport;

    public RawCapabilities DestinationColorProfileSupport => this.destinationColorProfileSupport;

    public RawCapabilities ToneCurveSupport => this.toneCurveSupport;

    public RawRotationCapabilities RotationSupport => this.rotationSupport;

    public RawCapabilities RenderModeSupport => this.renderModeSupport;
}
