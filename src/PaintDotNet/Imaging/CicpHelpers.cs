using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.ColorTransforms;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides services for handling and transforming colors according to the CICP (Coding-Independent Code Points) standard.
/// </summary>
/// <remarks>Includes methods for creating ICC profile bytes and color profiles from CICP color space information,
/// for recognizing the CICP color space described by an ICC profile, and for transforming bitmap sources from a
/// CICP color space into a destination color context.</remarks>
internal static partial class CicpHelpers
{
    /// <summary>
    /// Checks every requirement before failing, so the returned flags list all reasons at once
    /// rather than only the first one found. profileBytes is null whenever the result is not None.
    /// </summary>
    public static CicpProfileErrors TryCreateIccProfileBytes(CicpColorSpace cicp, out byte[]? profileBytes)
    {
        profileBytes = null;

        CicpProfileErrors errors = CicpProfileErrors.None;

        // Only RGB samples (the Identity matrix) can be described by the profile.
        if (cicp.MatrixCoefficients != CicpMatrixCoefficients.Identity)
        {
            errors |= CicpProfileErrors.UnsupportedMatrix;
        }

        // We don't want to handle narrow-range due to the branch complexity it would impose.
        // Theoretically we could support that for 8-bit content at least, but it is exceedingly
        // rare and an edge case. Better to just not handle it.
        if (cicp.VideoFullRangeFlag != CicpVideoFullRangeFlag.Full)
        {
            errors |= CicpProfileErrors.NotFullRange;
        }

        // The chromaticities and curve are read here even when an earlier check already failed, so
        // that their own flags are also set.
        if (!cicp.ColorPrimaries.TryGetChromaticities(out RgbPrimariesXY primaries))
        {
            errors |= CicpProfileErrors.UnsupportedPrimaries;
        }

        if (!cicp.TransferCharacteristics.TryGetCurve(out IccParametricCurve curve))
        {
            errors |= CicpProfileErrors.UnsupportedTransfer;
        }

        // No profile is built unless all four checks passed; primaries and curve are only
        // meaningful in that case.
        if (errors != CicpProfileErrors.None)
        {
            return errors;
        }

        // Invariant culture keeps the profile description, and with it the profile bytes, the same
        // on every machine locale.
        string description = string.Format(CultureInfo.InvariantCulture, "CICP {0} / {1}", cicp.ColorPrimaries, cicp.TransferCharacteristics);
        profileBytes = IccProfileBuilder.BuildMatrixTrcProfile(description, in primaries, in curve);

        return CicpProfileErrors.None;
    }

    /// <summary>
    /// Creates an <see cref="IColorProfile"/> for a CICP color space. If it has a true equivalent in our
    /// stock reference ICC profiles then that is used, otherwise a matching profile is synthesized. If
    /// that isn't possible, this returns null and <paramref name="errors"/> describes why.
    /// </summary>
    /// <remarks>
    /// You must call <see cref="IDisposable.Dispose"/> when done with the returned object.
    /// </remarks>
    public static IColorProfile? TryCreateColorProfile(CicpColorSpace cicp, out CicpProfileErrors errors)
    {
        // Stock profiles are preferred over synthesized ones so that equality with the stock
        // ColorContexts and ColorProfiles holds. Only Identity, full-range spaces can map to a
        // stock profile; anything else falls through to synthesis, which then reports the errors.
        if (cicp.MatrixCoefficients == CicpMatrixCoefficients.Identity)
        {
            if (cicp.VideoFullRangeFlag == CicpVideoFullRangeFlag.Full)
            {
                if (cicp.TransferCharacteristics == CicpTransferCharacteristics.Srgb)
                {
                    if (cicp.ColorPrimaries == CicpColorPrimaries.Bt709)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.Srgb.CreateRef();
                    }
                    else if (cicp.ColorPrimaries == CicpColorPrimaries.Smpte432)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.DisplayP3.CreateRef();
                    }
                }
                else if (cicp.TransferCharacteristics == CicpTransferCharacteristics.Linear)
                {
                    if (cicp.ColorPrimaries == CicpColorPrimaries.Bt709)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.ScRgb.CreateRef();
                    }
                    else if (cicp.ColorPrimaries == CicpColorPrimaries.Smpte432)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.DisplayP3Linear.CreateRef();
                    }
                    else if (cicp.ColorPrimaries == CicpColorPrimaries.Bt2020)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.Rec2020Linear.CreateRef();
                    }
                }
                else if (cicp.ColorPrimaries == CicpColorPrimaries.Bt2020)
                {
                    if (cicp.TransferCharacteristics == CicpTransferCharacteristics.Bt2020TenBit ||
                        cicp.TransferCharacteristics == CicpTransferCharacteristics.Bt2020TwelveBit ||
                        cicp.TransferCharacteristics == CicpTransferCharacteristics.Bt709)
                    {
                        errors = CicpProfileErrors.None;
                        return ColorProfiles.Rec2020.CreateRef();
                    }
                }
            }
        }

        // Synthesis repeats all four checks, so errors is always set on this path, including for
        // spaces that passed the checks above but have no stock profile.
        errors = TryCreateIccProfileBytes(cicp, out byte[]? profileBytes);
        if (errors != CicpProfileErrors.None || profileBytes is null)
        {
            return null;
        }
        
        return ColorProfile.Create(profileBytes);
    }

    /// <summary>
    /// Creates an <see cref="IColorProfile"/> for a CICP color space, throwing an <see cref="ArgumentException"/>
    /// if that isn't possible.
    /// </summary>
    /// <remarks>
    /// You must call <see cref="IDisposable.Dispose"/> when done with the returned object.
    /// </remarks>
    public static IColorProfile CreateColorProfile(CicpColorSpace cicpColorSpace)
    {
        // The caller owns the returned profile; nothing here disposes it on success.
        IColorProfile? colorProfile = TryCreateColorProfile(cicpColorSpace, out CicpProfileErrors errors);

        if (colorProfile is null)
        {
            throw new ArgumentException(
                "Cannot create a color profile from the CICP color information: " + DescribeUnsupported(cicpColorSpace, errors) + ".",
                nameof(cicpColorSpace));
        }

        return colorProfile;
    }

    // The primaries that have chromaticities, and the D50 XYZ colorants they imply. They are derived from the
    // same IccProfileBuilder machinery used to build the profiles.
    private static readonly (CicpColorPrimaries Primaries, Vector3Double Red, Vector3Double Green, Vector3Double Blue)[] candidatePrimaryColorants = BuildCandidatePrimaryColorants();

    // Transfer characteristics whose curves are matched against a profile's embedded TRC.
    private static readonly CicpTransferCharacteristics[] candidateTransfers =
    [
        CicpTransferCharacteristics.Srgb,
        CicpTransferCharacteristics.Bt709,
        CicpTransferCharacteristics.Smpte240M,
        CicpTransferCharacteristics.Gamma22,
        CicpTransferCharacteristics.Gamma28,
        CicpTransferCharacteristics.Linear,
    ];

    private static (CicpColorPrimaries, Vector3Double, Vector3Double, Vector3Double)[] BuildCandidatePrimaryColorants()
    {
        var candidates = new List<(CicpColorPrimaries, Vector3Double, Vector3Double, Vector3Double)>();

        foreach (CicpColorPrimaries primaries in EnumUtil.GetValues<CicpColorPrimaries>())
        {
            if (primaries.TryGetChromaticities(out RgbPrimariesXY chromaticities))
            {
                (Vector3Double red, Vector3Double green, Vector3Double blue) =
                    IccProfileBuilder.ComputeD50Colorants(in chromaticities);

                candidates.Add((primaries, red, green, blue));
            }
        }

        return candidates.ToArray();
    }

    /// <summary>
    /// Tries to determine the CICP color space described by <paramref name="colorProfile"/>.
    /// </summary>
    /// <remarks>
    /// A profile that carries a cicp tag reports the tag's values. Otherwise, an RGB profile with XYZ colorants
    /// and TRCs is matched by its colorants and its transfer curve against the primaries and transfer
    /// characteristics that can be synthesized, reporting an <c>Identity</c> matrix. BT.2020 primaries with the
    /// BT.709 transfer curve are reported with the BT.2020 10-bit transfer characteristics.
    /// The full range flag is implicitly <c>Full</c>.
    /// </remarks>
    public static bool TryGetCicpColorSpace(IColorProfile colorProfile, out CicpColorSpace cicpColorSpace)
    {
        ArgumentNullException.ThrowIfNull(colorProfile);

        // The tag is checked before any colorant matching, so an explicit cicp tag always
        // overrides what the colorants and curves would suggest.
        ReadOnlySpan<byte> bytes = colorProfile.ProfileBytes.Span;

        // Fast path: a profile that carries the cicp tag for us.
        if (IccProfileReader.TryReadCicp(bytes, out cicpColorSpace))
        {
            return true;
        }

        if (colorProfile.ColorModel == ColorProfileColorModel.Rgb && colorProfile.HasRgbXyz && colorProfile.HasRgbTrc)
        {
            // Colorants must match to within 0.01 on each XYZ component, and the curve must match
            // too, or no color space is reported at all.
            if (IccProfileReader.TryReadXyzColorants(bytes) is (Vector3Double red, Vector3Double green, Vector3Double blue) &&
                TryMatchPrimaries((red, green, blue), out CicpColorPrimaries primaries))
            {
                if (TryMatchTransfer(colorProfile, bytes, out CicpTransferCharacteristics transfer))
                {
                    // BT.2020 shares its transfer curve with BT.709; report it as BT.2020's TenBit.
                    if (primaries == CicpColorPrimaries.Bt2020 && transfer == CicpTransferCharacteristics.Bt709)
                    {
                        transfer = CicpTransferCharacteristics.Bt2020TenBit;
                    }

                    cicpColorSpace = new CicpColorSpace(
                        primaries,
                        transfer,
                        CicpMatrixCoefficients.Identity,
                        CicpVideoFullRangeFlag.Full);

                    return true;
                }
            }
        }

        cicpColorSpace = default;
        return false;
    }

    /// <summary>
    /// Tries to get the CICP color space described by <paramref name="colorProfile"/>, but only when it can
    /// do so exactly.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This succeeds only for profiles that report a CICP color space. If the profile has a cicpTag then the
    /// values from the cicpTag are used. If there is no such tag, the reported CICP color space is used only
    /// when the profile created for it is identical to the given profile.
    /// </para>
    /// <para>
    /// Any other profile, even if it matches a known CICP color space's physical description, is deliberately
    /// rejected: decoding such a pixel with a known nonlinear decoder and transforming it with the profile's
    /// transform are only the same *output image* if the color transform is the identity. This prevents
    /// an image from e.g. being treated as a PQ image when it carries an sRGB profile that just so happens
    /// to be structurally identical.
    /// </para>
    /// </remarks>
    public static bool TryGetCicpColorSpaceExact(IColorProfile colorProfile, out CicpColorSpace cicp)
    {
        // Profiles that report no CICP color space are rejected before the bytes are parsed.
        if (!colorProfile.CicpColorSpace.HasValue)
        {
            cicp = default;
            return false;
        }

        // a cicpTag is the definitive statement to use
        if (IccProfileReader.TryReadCicp(colorProfile.ProfileBytes.Span, out cicp))
        {
            return true;
        }

        using IColorProfile canonicalProfile = CicpHelpers.CreateColorProfile(colorProfile.CicpColorSpace.Value);

        // Byte-level identity with the synthesized or stock profile is what counts as exact; a
        // profile that only matches physically is rejected.
        if (colorProfile.Equals(canonicalProfile))
        {
            cicp = colorProfile.CicpColorSpace.Value;
            return true;
        }
        else
        {
            cicp = default;
            return false;
        }
    }

    /// <summary>
    /// Creates a bitmap source in <paramref name="dstColorContext"/> (and <paramref name="dstFormat"/>)
    /// by decoding <paramref name="source"/> according to <paramref name="sourceCicpColorSpace"/>.
    /// </summary>
    public static IBitmapSource CreateColorTransformedBitmap(
        IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        in PixelFormat dstFormat)
    {
        using IIccBitmapSource cmBitmap = CreateColorTransformableBitmap(factory, source, sourceCicpColorSpace);
        return factory.CreateColorTransformedBitmap(cmBitmap, dstColorContext, in dstFormat);
    }

    /// <summary>
    /// Tries to create a new <see cref="IBitmapSource"/> that converts the pixels of the given
    /// bmp to the desired pixel format/color context.
    /// </summary>
    /// <remarks>
    /// 
    /// This always succeeds even if the color transform doesn't meaningfully affect
    /// the bitmap; for example:
    /// 
    /// 1. your source image has an unspecified color context
    /// 
    /// 2. you expect that the source image's colors are sRGB
    /// 
    /// 3. you request an output color context with an sRGB ICC profile
    /// 
    /// The above will manifest as a color transformation that has no effect on the image appearance
    /// because the common unstated assumption that the pixel data is sRGB will be preserved.
    /// </remarks>
    /// <param name="factory">
    /// The associated <see cref="IImagingFactory"/>.
    /// </param>
    /// <param name="source">
    /// The source bitmap.
    /// </param>
    /// <param name="sourceCicpColorSpace">
    /// The CICP color space of <paramref name="source"/>.
    /// </param>
    /// <param name="dstColorContext">
    /// The destination color context. For no conversion, just provide the same
    /// color context that the source bitmap has.
    /// </param>
    /// <param name="dstFormat">
    /// The output pixel format. If this is equal to the source bitmap's pixel format, then
    /// no pixel format conversion will be performed.
    /// </param>
    /// <param name="colorTransformedBitmapSource">
    /// The newly created source bitmap. You must call <see cref="IDisposable.Dispose"/> on this when
    /// you are done with it (when this method returns true).
    /// </param>
    /// <returns>
    /// True if the transform was able to be created, otherwise false.
    /// </returns>
    public static bool TryCreateColorTransformedBitmap(
        IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        IColorContext dstColorContext,
        in PixelFormat dstFormat,
        [NotNullWhen(true)] out IBitmapSource? colorTransformedBitmapSource)
    {
        try
        {
            colorTransformedBitmapSource = CreateColorTransformedBitmap(factory, source, sourceCicpColorSpace, dstColorContext, in dstFormat);
            return true;
        }
        catch (Exception ex) when (!ex.IsCriticalException())
        {
            colorTransformedBitmapSource = null;
            return false;
        }
    }

    /// <summary>
    /// Only PQ and HLG have kernels. Pixels are first brought to scRGB float, expanded from narrow
    /// range if flagged, and then decoded to linear light in the profile for the source primaries.
    /// </summary>
    private static bool TryCreateCicpDecodeKernel(
        IImagingFactory factory,
        IBitmapSource source,
        CicpColorSpace sourceCicpColorSpace,
        [NotNullWhen(true)] out IIccBitmapSource<ColorRgba128Float>? kernel)
    {
        CicpTransferCharacteristics transferCharacteristics = sourceCicpColorSpace.TransferCharacteristics;

        if (!transferCharacteristics.HasDecodeKernel())
        {
            kernel = null;
            return false;
        }

        using IBitmapSource<ColorRgba128Float> scRgbSource = factory.CreateColorTransformedBitmap<ColorRgba128Float>(source, ColorProfiles.ScRgb, ColorProfiles.ScRgb);

        using NarrowRangeToFullRangeBitmapSource? narrowRangeToFullRangeSource =
            (sourceCicpColorSpace.VideoFullRangeFlag == CicpVideoFullRangeFlag.Narrow) ? new NarrowRangeToFullRangeBitmapSource(scRgbSource) : null;

        using RefHandle<IColorProfile> linearColorProfile = GetLinearColorProfile(sourceCicpColorSpace.ColorPrimaries);

        IBitmapSource<ColorRgba128Float> decodeSource = narrowRangeToFullRangeSource ?? scRgbSource;

        kernel = transferCharacteristics switch
        {
            CicpTransferCharacteristics.SmpteSt2084PQ => PQToLinearBitmapSource.Create(decodeSource, linearColorProfile.Ref, 80),
            CicpTransferCharacteristics.AribStdB67Hlg => HlgToLinearBitmapSource.Create(decodeSource, linearColorProfile.Ref, 1000, 80),
            _ => throw new InvalidOperationException(),
        };

        return true;
    }

    private static RefHandle<IColorProfile> GetLinearColorProfile(CicpColorPrimaries primaries)
    {
        // Handles created with false borrow the stock profiles and must not dispose them; only the
        // DCI-P3 profile is owned. Any other primaries fall back to BT.2020 linear.
        return primaries switch
        {
            CicpColorPrimaries.Bt709 => RefHandle.Create<IColorProfile>(ColorProfiles.ScRgb, false),

            // There is no stock linear DCI-P3 profile, so one is created (and owned by the handle).
            CicpColorPrimaries.Smpte431 => RefHandle.Create<IColorProfile>(ImagingFactory.Instance.CreateColorProfile(CicpColorSpaces.DciP3Linear), true),
            CicpColorPrimaries.Smpte432 => RefHandle.Create<IColorProfile>(ColorProfiles.DisplayP3Linear, false),
            _ => RefHandle.Create<IColorProfile>(ColorProfiles.Rec2020Linear, false),
        };
    }

    private static bool TryMatchPrimaries(
        (Vector3Double Red, Vector3Double Green, Vector3Double Blue) colorants,
        out CicpColorPrimaries primaries)
    {
        foreach ((CicpColorPrimaries candidatePrimaries, Vector3Double red, Vector3Double green, Vector3Double blue) in candidatePrimaryColorants)
        {
            if (ApproximatelyEqual(colorants.Red, red, 0.01) &&
                ApproximatelyEqual(colorants.Green, green, 0.01) &&
                ApproximatelyEqual(colorants.Blue, blue, 0.01))
            {
                primaries = candidatePrimaries;
                return true;
            }
        }

        primaries = CicpColorPrimaries.Unspecified;
        return false;
    }

    private static bool TryMatchTransfer(
        IColorProfile colorProfile,
        ReadOnlySpan<byte> profileBytes,
        out CicpTransferCharacteristics transfer)
    {
        // A linear profile is reported as Linear before any curve comparison.
        if (colorProfile.IsLinear())
        {
            transfer = CicpTransferCharacteristics.Linear;
            return true;
        }

        if (IccProfileReader.TryReadRgbTrc(profileBytes) is IccParametricCurve curve)
        {
            foreach (CicpTransferCharacteristics candidate in candidateTransfers)
            {
                if (candidate.TryGetCurve(out IccParametricCurve candidateCurve) &&
                    CurvesApproximatelyEqual(in curve, in candidateCurve))
                {
                    transfer = candidate;
                    return true;
                }
            }
        }

        // Sampled TRCs are tried only when no parametric curve matched, with each sample compared
        // to within 0.001.
        if (IccProfileReader.TryReadRgbTrcSamples(profileBytes) is { } samples)
        {
            foreach (CicpTransferCharacteristics candidate in candidateTransfers)
            {
                if (candidate.TryGetCurve(out IccParametricCurve candidateCurve) &&
                    SampledCurveMatches(samples, in candidateCurve))
                {
                    transfer = candidate;
                    return true;
                }
            }
        }

        transfer = CicpTransferCharacteristics.Unspecified;
        return false;
    }

    /// <summary>
    /// At least two samples are needed; with one, scale is infinite and i * scale gives NaN at i =
    /// 0. For 256 samples, sample i is compared with the curve at i / 255.
    /// </summary>
    private static bool SampledCurveMatches(ReadOnlySpan<double> samples, in IccParametricCurve curve)
    {
        int count = samples.Length;
        double scale = 1.0 / (count - 1);

        for (int i = 0; i < count; ++i)
        {
            if (Math.Abs(samples[i] - curve.Evaluate(i * scale)) > 1e-3)
            {
                return false;
            }
        }

        return true;
    }

    private static bool ApproximatelyEqual(Vector3Double a, Vector3Double b, double tolerance)
    {
        return
            Math.Abs(a.X - b.X) <= tolerance &&
            Math.Abs(a.Y - b.Y) <= tolerance &&
            Math.Abs(a.Z - b.Z) <= tolerance;
    }

    private static bool CurvesApproximatelyEqual(in IccParametricCurve a, in IccParametricCurve b)
    {
        if (a.FunctionType != b.FunctionType)
        {
            return false;
        }

        // Parameters are laid out in ICC order, so the first ParameterCount entries are the ones
        // the function type uses; the rest are ignored.
        ReadOnlySpan<double> values = [a.G, a.A, a.B, a.C, a.D, a.E, a.F];
        ReadOnlySpan<double> candidateValues = [b.G, b.A, b.B, b.C, b.D, b.E, b.F];
        int parameterCount = a.ParameterCount;

        for (int i = 0; i < parameterCount; ++i)
        {
            if (Math.Abs(values[i] - candidateValues[i]) > 1e-3)
            {
                return false;
            }
        }

        return true;
    }

    private static string DescribeUnsupported(CicpColorSpace cicp, CicpProfileErrors errors)
    {
        List<string> reasons = [];

        if (errors.HasFlag(CicpProfileErrors.UnsupportedPrimaries))
        {
            reasons.Add($"the color primaries ({cicp.ColorPrimaries}) have no representable set of chromaticities");
        }

        if (errors.HasFlag(CicpProfileErrors.UnsupportedTransfer))
        {
            reasons.Add($"the transfer characteristics ({cicp.TransferCharacteristics}) cannot be expressed as an ICC parametric curve");
        }

        if (errors.HasFlag(CicpProfileErrors.UnsupportedMatrix))
        {
            reasons.Add($"the matrix coefficients ({cicp.MatrixCoefficients}) are not {nameof(CicpMatrixCoefficients.Identity)} (the samples are not RGB)");
        }

        if (errors.HasFlag(CicpProfileErrors.NotFullRange))
        {
            reasons.Add($"the video full range flag ({cicp.VideoFullRangeFlag}) is not {nameof(CicpVideoFullRangeFlag.Full)} (an ICC profile cannot express the narrow-to-full range expansion)");
        }

        // An empty errors value can still reach here, for example when synthesis produced no
        // bytes, so some reason is always given.
        if (reasons.Count == 0)
        {
            reasons.Add("the synthesized ICC profile could not be created");
        }

        return string.Join("; ", reasons);
    }
}
