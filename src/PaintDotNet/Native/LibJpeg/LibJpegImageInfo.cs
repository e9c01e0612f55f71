/*
 * Read-only snapshot of JPEG header data: dimensions, component count, color space, precision,
 * coding flags, plus JFIF density and Adobe transform details. Raw fields are kept as native-width
 * integers, and the getters convert them into .NET-friendly types on each read.
 */
namespace PaintDotNet.Native.LibJpeg;

internal readonly unsafe struct LibJpegImageInfo
{
    private readonly uint imageWidth;
    private readonly uint imageHeight;
    private readonly int numComponents;
    private readonly int jpegColorSpace;
    private readonly int dataPrecision;
    private readonly int progressiveMode;
    private readonly int arithCode;

    private readonly int sawJfifMarker;
    private readonly uint jfifMajorVersion;
    private readonly uint jfifMinorVersion;
    private readonly uint densityUnit;
    private readonly uint xDensity;
    private readonly uint yDensity;

    private readonly int sawAdobeMarker;
    private readonly int adobeTransform;

    /// <summary>
    /// Unsigned values go through checked casts, so a width above int.MaxValue, such as
    /// 3,000,000,000, throws OverflowException instead of turning negative.
    /// </summary>
    public int ImageWidth => checked((int)this.imageWidth);
    public int ImageHeight => checked((int)this.imageHeight);
    public int NumComponents => this.numComponents;
    public LibJpegColorSpace JpegColorSpace => (LibJpegColorSpace)this.jpegColorSpace;
    public int DataPrecision => this.dataPrecision;
    /// <summary>
    /// Integer flags become booleans by testing for nonzero, so any nonzero value, not only 1,
    /// reads as true.
    /// </summary>
    public bool ProgressiveMode => this.progressiveMode != 0;
    public bool ArithCode => this.arithCode != 0;

    public bool SawJfifMarker => this.sawJfifMarker != 0;
    public int JfifMajorVersion => checked((int)this.jfifMajorVersion);
    public int JfifMinorVersion => checked((int)this.jfifMinorVersion);
    /// <summary>
    /// Only the low byte is kept before the enum cast, so a raw value of 0x101 reads as unit 1.
    /// </summary>
    public LibJpegDensityUnit DensityUnit => (LibJpegDensityUnit)(byte)this.densityUnit;
    public int XDensity => checked((int)this.xDensity);
    public int YDensity => checked((int)this.yDensity);

    public bool SawAdobeMarker => this.sawAdobeMarker != 0;
    public int AdobeTransform => this.adobeTransform;
}
