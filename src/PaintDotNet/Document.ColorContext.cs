using System;
using PaintDotNet.Imaging;

namespace PaintDotNet;

/// <summary>
/// The document's resolution, and its colour context, which is kept among the EXIF items of its
/// metadata (none means sRGB).
/// </summary>
partial class Document
{
    private Resolution resolution = Resolution.Default;

    public Resolution Resolution
    {
        get => this.resolution;
        set
        {
            if (value.X <= 0 || value.Y <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value), "the resolution must be positive");
            }

            this.resolution = value;
            this.Dirty = true;
        }
    }

    partial void OnReplaceMetadataFrom(Document other)
    {
        this.resolution = other.resolution;
    }

    /// <summary>
    /// A length of pixels along x in the given unit (pixels stay pixels).
    /// </summary>
    public double PixelToPhysicalX(double pixels, MeasurementUnit units) => PixelToPhysical(pixels, this.resolution.X, units);

    public double PixelToPhysicalY(double pixels, MeasurementUnit units) => PixelToPhysical(pixels, this.resolution.Y, units);

    private double PixelToPhysical(double pixels, double density, MeasurementUnit units)
    {
        if (units == MeasurementUnit.Pixel)
        {
            return pixels;
        }

        // density is in pixels per this.resolution.Units; it is turned into pixels per the unit
        // asked for (1 inch = 2.54 cm).
        double perUnit = density;

        if (this.resolution.Units == MeasurementUnit.Inch && units == MeasurementUnit.Centimeter)
        {
            perUnit = density / Resolution.CmPerInch;
        }
        else if (this.resolution.Units == MeasurementUnit.Centimeter && units == MeasurementUnit.Inch)
        {
            perUnit = density * Resolution.CmPerInch;
        }

        return pixels / perUnit;
    }

    /// <summary>
    /// The colour context kept in the metadata, or null (sRGB). The caller disposes it.
    /// </summary>
    public IColorContext? GetColorContextRaw()
    {
        foreach (ExifPropertyItem epi in this.Metadata.GetColorContextExifPropertyItems())
        {
            if (ColorContextUtil.TryConvertFromExifPropertyItem(epi) is IColorContext colorContext)
            {
                return colorContext;
            }
        }

        return null;
    }

    /// <summary>
    /// Replaces the colour context; null leaves the document in sRGB.
    /// </summary>
    public void SetColorContext(IColorContext? colorContext)
    {
        this.Metadata.RemoveColorContextExifPropertyItems();

        if (colorContext is not null
            && ColorContextUtil.TryConvertToExifPropertyItem(colorContext) is ExifPropertyItem epi)
        {
            this.Metadata.AddExifPropertyItem(epi);
        }

        Invalidate();
    }

    /// <summary>
    /// Replaces the colour context with the profile's; null leaves the document in sRGB.
    /// </summary>
    public void SetColorProfile(IColorProfile? colorProfile)
    {
        using IColorContext? colorContext = colorProfile?.GetColorContext();
        SetColorContext(colorContext);
    }

    /// <summary>
    /// The document's colour profile; sRGB when it has no colour context. The caller disposes it.
    /// </summary>
    public IColorProfile GetColorProfile()
    {
        using IColorContext? colorContext = GetColorContextRaw();
        return colorContext is null ? ColorProfiles.Srgb.CreateRef() : ColorProfile.Create(colorContext);
    }

    public IColorProfile GetColorProfileLinear()
    {
        using IColorProfile colorProfile = GetColorProfile();
        return colorProfile.Linearize();
    }
}
