using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet;

/// <summary>
/// Represents the resolution of a document, and its units.
/// </summary>
public readonly struct Resolution
    : IEquatable<Resolution>
{
    /// <summary>
    /// Bounds used when clamping resolutions parsed from metadata; construction itself only
    /// requires values that are finite and non-negative.
    /// </summary>
    internal const double MinimumDpu = 0.01;
    internal const double MaximumDpu = 65536.0;

    private static readonly ExifPropertyKey ResolutionUnitKey = ExifPropertyKeys.Image.ResolutionUnit;
    private static readonly ExifPropertyKey XResolutionKey = ExifPropertyKeys.Image.XResolution;
    private static readonly ExifPropertyKey YResolutionKey = ExifPropertyKeys.Image.YResolution;

    /// <summary>
    /// Conversion factor from centimeters to inch.
    /// </summary>
    public const double CmPerInch = 2.54;

    /// <summary>
    /// The number of DPI for 100% zoom.
    /// </summary>
    public const double DefaultDpi = 96.0;

    /// <summary>
    /// The effective number of dots-per-centimeter for 100% zoom.
    /// </summary>
    public const double DefaultDpcm = DefaultDpi / CmPerInch;

    /// <summary>
    /// The number of dots-per-pixel (in x and y) for 100% zoom.
    /// </summary>
    public const double DefaultDppx = 1;

    /// <summary>
    /// Returns the default resolution.
    /// </summary>
    public static Resolution Default => new Resolution(DefaultDpi, DefaultDpi, MeasurementUnit.Inch);

    /// <summary>
    /// Gets the X resolution.
    /// </summary>
    public double X { get; }

    /// <summary>
    /// Gets the Y resolution.
    /// </summary>
    public double Y { get; }

    /// <summary>
    /// Gets the X and Y resolution.
    /// </summary>
    public Vector2Double XY => new Vector2Double(X, Y);

    /// <summary>
    /// Gets the units of X and Y resolution.
    /// </summary>
    public MeasurementUnit Units { get; }

    /// <summary>
    /// Constructs a new Resolution instance.
    /// </summary>
    /// <param name="x">X resolution.</param>
    /// <param name="y">Y resolution.</param>
    /// <param name="units">The units of <paramref name="x"/> and <paramref name="y"/>.</param>
    public Resolution(double x, double y, MeasurementUnit units)
    {
        this.X = x;
        this.Y = y;
        this.Units = units;

        // Throws ArgumentOutOfRangeException when X or Y is negative, NaN or infinite, or when the
        // unit is invalid. Zero is accepted here.
        Validate();
    }

    /// <summary>
    /// Constructs a new Resolution instance.
    /// </summary>
    /// <param name="value">X and Y resolution.</param>
    /// <param name="units">The units of <paramref name="value"/>.</param>
    public Resolution(Vector2Double value, MeasurementUnit units)
    {
        this.X = value.X;
        this.Y = value.Y;
        this.Units = units;

        Validate();
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public bool Equals(Resolution other)
    {
        // Uses double.Equals, so NaN equals NaN here, while the == operator follows IEEE rules.
        // Validation rejects NaN, so the two agree for constructed values.
        return this.X.Equals(other.X) && this.Y.Equals(other.Y) && this.Units == other.Units;
    }

    /// <summary>Returns a value that indicates whether two Resolution structures are equal.</summary>
    /// <returns><see langword="true"/> if left.X = right.X, left.Y = right.Y and left.Units = right.Units; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(Resolution left, Resolution right)
    {
        return left.X == right.X && left.Y == right.Y && left.Units == right.Units;
    }

    /// <summary>Returns a value indicating whether two Resolution structures are not equal.</summary>
    /// <returns><see langword="true"/> if left.X ≠ right.X, left.Y ≠ right.Y or left.Units ≠ right.Units; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(Resolution left, Resolution right)
    {
        return !(left == right);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        return HashCode.Combine(X, Y, Units);
    }

    internal Vector2Double ToDpcm()
    {
        switch (this.Units)
        {
            case MeasurementUnit.Inch:
                // For example, 96 dpi divided by 2.54 gives about 37.8 dots per centimetre.
                return new Vector2Double(X / CmPerInch, Y / CmPerInch);

            case MeasurementUnit.Centimeter:
                return this.XY;

            case MeasurementUnit.Pixel:
                // A pixel unit carries no physical size, so the default of 96 dpi is used instead
                // of X and Y.
                return Resolution.Default.ToDpcm();

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(this.Units, "this.Units");
        }
    }

    internal Vector2Double ToDpi()
    {
        switch (this.Units)
        {
            case MeasurementUnit.Inch:
                return this.XY;

            case MeasurementUnit.Centimeter:
                // For example, 37.8 dots per centimetre times 2.54 gives about 96 dpi.
                return new Vector2Double(X * CmPerInch, Y * CmPerInch);

            case MeasurementUnit.Pixel:
                return Resolution.Default.XY;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(this.Units, "this.Units");
        }
    }

    internal bool Check()
    {
        return
            X >= 0 && double.IsFinite(X) &&
            Y >= 0 && double.IsFinite(Y) &&
            MeasurementUnitExtensions.IsValid(Units);
    }

    internal void Validate()
    {
        if (!Check())
        {
            throw new ArgumentOutOfRangeException();
        }
    }

    internal static Resolution GetDefaultForUnit(MeasurementUnit unit)
    {
        Resolution result;

        switch (unit)
        {
            case MeasurementUnit.Inch:
                result = new Resolution(DefaultDpi, DefaultDpi, MeasurementUnit.Inch);
                break;

            case MeasurementUnit.Centimeter:
                // 96 divided by 2.54 gives about 37.795 dots per centimetre, the same physical
                // density as the inch default.
                result = new Resolution(DefaultDpcm, DefaultDpcm, MeasurementUnit.Centimeter);
                break;

            case MeasurementUnit.Pixel:
                result = new Resolution(DefaultDppx, DefaultDppx, MeasurementUnit.Pixel);
                break;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(unit, nameof(unit));
        }

        return result;
    }

    internal static void GetExifPropertyKeys(out ExifPropertyKey resolutionUnitKey, out ExifPropertyKey xResolutionKey, out ExifPropertyKey yResolutionKey)
    {
        resolutionUnitKey = Resolution.ResolutionUnitKey;
        xResolutionKey = Resolution.XResolutionKey;
        yResolutionKey = Resolution.YResolutionKey;
    }

    internal static void CreateExifPropertyItems(
        Resolution value,
        out ExifPropertyItem resolutionUnit,
        out ExifPropertyItem xResolution,
        out ExifPropertyItem yResolution)
    {
        // Stores the unit enum's numeric value as the EXIF unit code. The checked cast throws if
        // the value does not fit in a ushort.
        ExifValue value_resolutionUnit = ExifConverter.EncodeShort(checked((ushort)value.Units));
        resolutionUnit = new ExifPropertyItem(ResolutionUnitKey.Path, value_resolutionUnit);

        ExifHelpers.ConvertDoubleToExifRational(value.X, out uint xRes_numerator, out uint xRes_denominator);
        ExifValue value_xResolution = ExifConverter.EncodeRational(xRes_numerator, xRes_denominator);
        xResolution = new ExifPropertyItem(XResolutionKey.Path, value_xResolution);

        ExifHelpers.ConvertDoubleToExifRational(value.Y, out uint yRes_numerator, out uint yRes_denominator);
        ExifValue value_yResolution = ExifConverter.EncodeRational(yRes_numerator, yRes_denominator);
        yResolution = new ExifPropertyItem(YResolutionKey.Path, value_yResolution);
    }

    internal static bool TryParseExifPropertyItems(
        ExifPropertyItem resolutionUnitItem,
        ExifPropertyItem xResolutionItem,
        ExifPropertyItem yResolutionItem,
        out Resolution resolution)
    {
        // The raw code is cast without validation; the check below rejects any value that is not
        // one of the three known units.
        MeasurementUnit resUnit = (MeasurementUnit)ExifConverter.DecodeShort(resolutionUnitItem.Value.Data);

        if (resUnit != MeasurementUnit.Centimeter &&
            resUnit != MeasurementUnit.Inch &&
            resUnit != MeasurementUnit.Pixel)
        {
            // An unknown unit falls back to the overall default, 96 dpi in inches, and reports
            // failure.
            resolution = Resolution.Default;
            return false;
        }

        ExifConverter.DecodeRational(xResolutionItem.Value.Data, out uint resX_numerator, out uint resX_denominator);
        // A zero denominator would divide to infinity or NaN, so the default for the parsed unit
        // is used instead.
        if (resX_denominator == 0)
        {
            resolution = Resolution.GetDefaultForUnit(resUnit);
            return false;
        }

        ExifConverter.DecodeRational(yResolutionItem.Value.Data, out uint resY_numerator, out uint resY_denominator);
        if (resY_denominator == 0)
        {
            resolution = Resolution.GetDefaultForUnit(resUnit);
            return false;
        }

        // Values are clamped into 0.01 to 65536, so a numerator of 0 becomes 0.01 and a ratio of
        // 100000/1 becomes 65536.
        double resX = (double)resX_numerator / resX_denominator;
        double resY = (double)resY_numerator / resY_denominator;
        resolution = new Resolution(
            double.Clamp(resX, MinimumDpu, MaximumDpu),
            double.Clamp(resY, MinimumDpu, MaximumDpu),
            resUnit);

        return true;
    }
}
