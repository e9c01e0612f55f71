using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a CICP color space (ITU-T H.273) expressed as
/// an RGB primaries / transfer characteristics / matrix coefficients / video full range tuple.
/// </summary>
/// <remarks>
/// References:
/// <br />1. https://www.itu.int/rec/T-REC-H.273/en
/// <br />2. ISO/IEC 23091-2
/// <br />3. https://aomediacodec.github.io/av1-spec/#color-config-semantics
/// </remarks>
public readonly struct CicpColorSpace
    : IEquatable<CicpColorSpace>
{
    /// <summary>
    /// Size of this structure in bytes.
    /// </summary>
    /// <remarks>
    /// It is encoded as four unsigned 8-bit values.
    /// </remarks>
    private const int SizeOf = 4;

    /// <summary>
    /// Initializes a new instance of the <see cref="CicpColorSpace"/> struct.
    /// </summary>
    /// <param name="colorPrimaries">The color primaries.</param>
    /// <param name="transferCharacteristics">The transfer characteristics.</param>
    /// <param name="matrixCoefficients">The matrix coefficients.</param>
    /// <param name="videoFullRangeFlag">The video full range flag.</param>
    public CicpColorSpace(
        CicpColorPrimaries colorPrimaries,
        CicpTransferCharacteristics transferCharacteristics,
        CicpMatrixCoefficients matrixCoefficients,
        CicpVideoFullRangeFlag videoFullRangeFlag)
    {
        ColorPrimaries = colorPrimaries;
        TransferCharacteristics = transferCharacteristics;
        MatrixCoefficients = matrixCoefficients;
        VideoFullRangeFlag = videoFullRangeFlag;
    }

    /// <summary>
    /// Reads the four fields in CICP byte order: primaries, transfer, matrix, range; extra bytes
    /// are ignored.
    /// </summary>
    internal CicpColorSpace(ReadOnlySpan<byte> bytes)
    {
        if (bytes.Length < SizeOf)
        {
            throw new ArgumentException($"Must be at least {SizeOf} bytes.", nameof(bytes));
        }

        // Bytes are cast without validation, so undefined enum values can appear and are carried
        // through unchanged.
        ColorPrimaries = (CicpColorPrimaries)bytes[0];
        TransferCharacteristics = (CicpTransferCharacteristics)bytes[1];
        MatrixCoefficients = (CicpMatrixCoefficients)bytes[2];
        VideoFullRangeFlag = (CicpVideoFullRangeFlag)bytes[3];
    }

    /// <summary>
    /// Gets the color primaries.
    /// </summary>
    public CicpColorPrimaries ColorPrimaries { get; init; }

    /// <summary>
    /// Gets the transfer characteristics.
    /// </summary>
    public CicpTransferCharacteristics TransferCharacteristics { get; init; }

    /// <summary>
    /// Gets the matrix coefficients.
    /// </summary>
    public CicpMatrixCoefficients MatrixCoefficients { get; init; }

    /// <summary>
    /// Gets the video full range flag.
    /// </summary>
    public CicpVideoFullRangeFlag VideoFullRangeFlag { get; init; }

    /// <summary>
    /// Gets a value indicating whether this color space is valid for use in PNG cICP chunks.
    /// </summary>
    /// <remarks>
    /// PNG has strict requirements: MatrixCoefficients must be Identity (RGB only),
    /// and VideoFullRangeFlag must be Full.
    /// </remarks>
    internal bool IsValidForPng =>
        MatrixCoefficients == CicpMatrixCoefficients.Identity
        && VideoFullRangeFlag == CicpVideoFullRangeFlag.Full;

    /// <summary>
    /// Gets a value indicating whether an ICC color context can be constructed
    /// for this color space.
    /// </summary>
    public bool CanCreateColorContext =>
        MatrixCoefficients == CicpMatrixCoefficients.Identity &&
        VideoFullRangeFlag == CicpVideoFullRangeFlag.Full &&
        ColorPrimaries.TryGetChromaticities(out _) &&
        TransferCharacteristics.TryGetCurve(out _);

    /// <summary>
    /// Gets a value indicating whether this color space can be converted from,
    /// either through a decode kernel for its transfer characteristics or through
    /// its chromaticities and transfer curve.
    /// </summary>
    public bool CanColorTransformFrom
    {
        // Unlike CanCreateColorContext, this ignores the range flag, and a decode kernel alone is
        // enough even when the primaries are unknown.
        get
        {
            // Non-identity matrices mean YCbCr data, which this path can't convert from.
            if (MatrixCoefficients != CicpMatrixCoefficients.Identity)
            {
                return false;
            }

            bool hasTransfer = TransferCharacteristics.HasDecodeKernel();
            bool hasPrimaries = ColorPrimaries.TryGetChromaticities(out _) && TransferCharacteristics.TryGetCurve(out _);
            return hasTransfer || hasPrimaries;
        }
    }

    /// <summary>
    /// Gets a value indicating a known, recommended color space object to represent
    /// this color space with. This should only be used if <see cref="CanCreateColorContext"/>
    /// is <see langword="true"/>.
    /// </summary>
    public KnownColorSpace RecommendedColorSpace =>
        ColorPrimaries switch
        {
            CicpColorPrimaries.Bt2020 or CicpColorPrimaries.Smpte428 => KnownColorSpace.Rec2020,
            CicpColorPrimaries.Smpte431 or CicpColorPrimaries.Smpte432 => KnownColorSpace.DisplayP3,
            _ => KnownColorSpace.Srgb,
        };

    /// <summary>
    /// Attempts to create a known color space for this CICP color space.
    /// </summary>
    /// <param name="knownColorSpace">
    /// Receives the known color space for this CICP space if it is known,
    /// otherwise set to <see cref="KnownColorSpace.Srgb"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the CICP space could be represented as a known color space,
    /// otherwise <see langword="false"/>.
    /// </returns>
    public bool TryGetKnownColorSpace(out KnownColorSpace knownColorSpace)
    {
        if (MatrixCoefficients != CicpMatrixCoefficients.Identity
            || VideoFullRangeFlag != CicpVideoFullRangeFlag.Full)
        {
            knownColorSpace = KnownColorSpace.Srgb;
            return false;
        }

        // These four transfer characteristics are treated as one group and all accepted for
        // BT.2020 below.
        bool transferIsReasonablyLinear = TransferCharacteristics
            is CicpTransferCharacteristics.Bt709
            or CicpTransferCharacteristics.Bt601
            or CicpTransferCharacteristics.Bt2020_10
            or CicpTransferCharacteristics.Bt2020_12;

        // Only full-range RGB reaches here; any primaries without a case fall out of the switch
        // and report false.
        switch (ColorPrimaries)
        {
            case CicpColorPrimaries.Bt709:
                if (TransferCharacteristics == CicpTransferCharacteristics.Srgb)
                {
                    knownColorSpace = KnownColorSpace.Srgb;
                    return true;
                }
                else if (TransferCharacteristics == CicpTransferCharacteristics.Linear)
                {
                    knownColorSpace = KnownColorSpace.ScRgb;
                    return true;
                }
                else
                {
                    break;
                }

            case CicpColorPrimaries.Smpte432:
                if (TransferCharacteristics == CicpTransferCharacteristics.Srgb)
                {
                    knownColorSpace = KnownColorSpace.DisplayP3;
                    return true;
                }
                else
                {
                    break;
                }

            case CicpColorPrimaries.Bt2020:
                if (transferIsReasonablyLinear)
                {
                    knownColorSpace = KnownColorSpace.Rec2020;
                    return true;
                }
                else
                {
                    break;
                }
        }

        // The out value is only meaningful when true is returned; Srgb is set just to satisfy the
        // out parameter.
        knownColorSpace = KnownColorSpace.Srgb; // garbage
        return false;
    }

    /// <summary>
    /// Writes in the same byte order the span constructor reads, so the two round-trip.
    /// </summary>
    internal void WriteTo(Span<byte> bytes)
    {
        if (bytes.Length < SizeOf)
        {
            throw new ArgumentException($"Must be at least {SizeOf} bytes.", nameof(bytes));
        }

        bytes[0] = (byte)ColorPrimaries;
        bytes[1] = (byte)TransferCharacteristics;
        bytes[2] = (byte)MatrixCoefficients;
        bytes[3] = (byte)VideoFullRangeFlag;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        // Boxed comparison is delegated so it agrees with the typed Equals below.
        return EquatableUtil.Equals<CicpColorSpace, object>(this, obj);
    }

    /// <inheritdoc/>
    public bool Equals(CicpColorSpace other)
    {
        return this.ColorPrimaries == other.ColorPrimaries
            && this.TransferCharacteristics == other.TransferCharacteristics
            && this.MatrixCoefficients == other.MatrixCoefficients
            && this.VideoFullRangeFlag == other.VideoFullRangeFlag;
    }

    /// <summary>
    /// Determines whether two values are equal.
    /// </summary>
    /// <param name="left">The left hand side of the comparison.</param>
    /// <param name="right">The right hand side of the comparision.</param>
    /// <returns><see langword="true"/> if the objects were equal, otherwise <see langword="false"/>.</returns>
    public static bool operator ==(CicpColorSpace left, CicpColorSpace right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two values are unequal.
    /// </summary>
    /// <param name="left">The left hand side of the comparison.</param>
    /// <param name="right">The right hand side of the comparision.</param>
    /// <returns><see langword="true"/> if the objects were unequal, otherwise <see langword="false"/>.</returns>
    public static bool operator !=(CicpColorSpace left, CicpColorSpace right)
    {
        return !(left == right);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Hashes the same four fields Equals compares, keeping hashing consistent with equality.
        return HashCode.Combine(
            this.ColorPrimaries,
            this.TransferCharacteristics,
            this.MatrixCoefficients,
            this.VideoFullRangeFlag);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"{ColorPrimaries}, {TransferCharacteristics}, {MatrixCoefficients}, {VideoFullRangeFlag}";
    }
}
