using System;
using System.Buffers.Binary;
using System.Numerics;

namespace PaintDotNet.Imaging;

internal sealed partial class IccLutAToBRgbConverter
    : Disposable
{
    /// <summary>
    /// Every A, M and B curve is resampled to this many points, so a curve set of N channels
    /// occupies N * 1024 floats laid out channel after channel.
    /// </summary>
    public const int CurveLength = 1024;

    // Largest value representable by the u1Fixed15 encoding used for PCS XYZ
    private const double XyzMaxValue = 1.0 + (32767.0 / 32768.0);
    
    /// <summary>
    /// Returns null for anything it cannot handle instead of throwing: wrong colour space, no 'mAB
    /// ' A2B0 tag, not 3-in/3-out, missing A/M/B/CLUT offsets, or data running past the tag. On
    /// success the new instance owns every rented buffer.
    /// </summary>
    public static IccLutAToBRgbConverter? TryCreate(ReadOnlySpan<byte> profile)
    {
        if (profile.Length < 132)
        {
            // Too small to have an actual tag table
            return null;
        }
        
        // Bytes 20..23 of the header hold the colour space signature; the later Lab or XYZ scaling
        // depends on which one matched.
        var colorSpaceIsLab = IccPrimitives.FourCcEquals(profile, 20, "Lab ");
        var colorSpaceIsXyz = IccPrimitives.FourCcEquals(profile, 20, "XYZ ");
        
        if (!colorSpaceIsLab && !colorSpaceIsXyz)
        {
            // Only Lab and XYZ color spaces are supported
            return null;
        }
        
        if (!IccTagTable.TryFindTag(
            profile, 
            IccPrimitives.Sig("A2B0"), 
            out var offset,
            out var size))
        {
            // The profile does not specifiy an A2B0 tag
            return null;
        }
        
        // The tag offset and size come from the tag table and are not checked here against the
        // profile length; Slice throws if they fall outside it.
        var tag = profile.Slice(offset, size);
        
        if (tag.Length < 32)
        {
            // The A2B0 tag is too short to contain a tag header
            return null;
        }
        
        if (!IccPrimitives.FourCcEquals(tag, 0, "mAB "))
        {
            // The A2B0 tag is not an 'mAB ' tag
            return null;
        }
        
        // In the 'mAB ' layout, byte 8 holds the input channel count and byte 9 the output channel
        // count.
        var inputChannelCount = tag[8];
        var outputChannelCount = tag[9];
        
        if (inputChannelCount != 3 || outputChannelCount != 3)
        {
            // Only 3-channel profiles are supported
            return null;
        }
        
        // Offsets are relative to the start of the tag itself, not the exclusive end of the tag header.
        var bOffset = BinaryPrimitives.ReadUInt32BigEndian(tag.Slice(12)); // B curve offset
        var matrixOffset = BinaryPrimitives.ReadUInt32BigEndian(tag.Slice(16)); // Matrix offset
        var mOffset = BinaryPrimitives.ReadUInt32BigEndian(tag.Slice(20)); // M curve offset
        var clutOffset = BinaryPrimitives.ReadUInt32BigEndian(tag.Slice(24)); // CLUT offset
        var aOffset = BinaryPrimitives.ReadUInt32BigEndian(tag.Slice(28)); // A curve offset
        
        // A, M, B and the CLUT are all required here; only the matrix offset may be zero.
        if (clutOffset == 0 || aOffset == 0 || mOffset == 0 || bOffset == 0)
        {
            // Offset wasn't present, which means the data we need isn't present
            return null;
        }
        
        // This is probably too strict, but there's no point in processing anything that has offsets that are
        // outside of the tag bounds.
        if (bOffset > tag.Length || matrixOffset > tag.Length ||  mOffset > tag.Length || clutOffset > tag.Length ||  aOffset > tag.Length)
        {
            return null;
        }
        
        // These casts cannot overflow, because every offset was just shown to be no larger than
        // tag.Length, which is an int.
        var bCurveOffset = (int) bOffset;
        var matrixCurveOffset = (int) matrixOffset;
        var mCurveOffset = (int) mOffset;
        var clutOffsetInt = (int) clutOffset;
        var aCurveOffset = (int) aOffset;
        
        // The CLUT header is 20 bytes: 16 grid-point bytes, a precision byte at +16 and three
        // padding bytes. The data starts at +20.
        if (clutOffsetInt + 20 > tag.Length)
        {
            return null;
        }
        
        // Only the first three of the 16 grid-point entries are used, since the input has exactly
        // 3 channels.
        var gridSquareCount = tag[clutOffsetInt];
        var gridSquareCount1 = tag[clutOffsetInt + 1];
        var gridSquareCount2 = tag[clutOffsetInt + 2];
        // This is the precision byte: 1 means 8-bit CLUT entries and 2 means 16-bit entries.
        var gridSquareCount3 = tag[clutOffsetInt + 16];
        
        // need at least a 2x2x2 grid for the cube interpolation that'll happen later.
        if (gridSquareCount < 2 || gridSquareCount1 < 2 || gridSquareCount2 < 2 || gridSquareCount3 is not (1 or 2))
        {
            // Invalid grid
            return null;
        }
        
        // Each grid dimension is at most 255, so this never overflows
        var colorCount = gridSquareCount * gridSquareCount1 * gridSquareCount2;
        
        // Require the entire CLUT to be inside the tag, otherwise we're trying to process unknown/unintended data.
        var clutByteCount = (long) colorCount * outputChannelCount * gridSquareCount3;
        
        // Example: a 17x17x17 grid has 4913 points; times 3 channels times 2 bytes gives 29478
        // bytes after the header.
        if (clutOffsetInt + 20 + clutByteCount > tag.Length)
        {
            // The CLUT extends beyond the tag
            return null;
        }
        
        // The float array has one entry per channel per grid point, whatever the precision, so a
        // 16-bit entry at index i is read from byte i * 2.
        var clut = new RentedArray<float>(colorCount * outputChannelCount, zeroFill: true);
        var clutInputOffset = clutOffsetInt + 20;
        
        for (var i = 0; i < clut.Length; ++i)
        {
            if (gridSquareCount3 == 2)
            {
                // 16-bit entries are normalised to [0, 1]; for example, 0x8000 becomes about
                // 0.50001.
                clut[i] = BinaryPrimitives.ReadUInt16BigEndian(tag.Slice(
                    clutInputOffset + (i * 2))) / (float) UInt16.MaxValue;
            }
            else if (gridSquareCount3 == 1)
            {
                clut[i] = tag[clutInputOffset + i] / 255f;
            }
        }

        // Curve sets are read in the order A, then M, then B. If any read fails, every buffer
        // rented so far is released before returning null.
        RentedArray<float> a, m, b;
        RentedArray<float> matrix;
        
        // These start out as default so that all of them can be disposed if any of the reads fails.
        a = default;
        m = default;
        b = default;
        
        if (!TryReadCurveSet(tag, aCurveOffset, 3, out a)
            || !TryReadCurveSet(tag, mCurveOffset, 3, out m)
            || !TryReadCurveSet(tag, bCurveOffset, 3, out b))
        {
            // One of the curve sets (A, M, or B) failed to read correctly
            clut.Dispose();
            a.Dispose();
            m.Dispose();
            b.Dispose();
            
            return null;
        }

        matrix = default;

        // The matrix is optional. When it is absent, Matrix is empty and RgbToXyzD50 passes the
        // M-curve output straight to the B curves.
        if (matrixCurveOffset != 0)
        {
            // The matrix is 12 s15Fixed16 values of 4 bytes each: a row-major 3x3 block followed
            // by 3 offsets.
            if (matrixCurveOffset + 48 > tag.Length)
            {
                // Parameters extend beyond the end of the tag
                clut.Dispose();
                a.Dispose();
                m.Dispose();
                b.Dispose();
                
                return null;
            }
            
            matrix = new RentedArray<float>(12, zeroFill: true);
        
            for (var i = 0; i < matrix.Length; ++i)
            {
                matrix[i] =
                    (float) IccPrimitives.ReadS15Fixed16(tag.Slice(matrixCurveOffset + (i * 4), 4));
            }
        }
        
        return new IccLutAToBRgbConverter(
            colorSpaceIsLab,
            gridSquareCount,
            gridSquareCount1,
            gridSquareCount2,
            a,
            clut,
            m,
            matrix,
            b);
    }

    /// <summary>
    /// Reads count consecutive curves starting at offset, advancing the shared position past each
    /// one and padding it to 4 bytes, because curves inside the tag are 4-byte aligned. On failure
    /// the rented buffer is disposed and must not be used.
    /// </summary>
    private static bool TryReadCurveSet(
        ReadOnlySpan<byte> tag,
        int offset,
        int count,
        out RentedArray<float> curves)
    {
        curves = new RentedArray<float>(CurveLength * count, zeroFill: true);

        // Reminder: this is an offset relative to the start of the tag itself, not the exclusive end of the tag header.
        var with4AlignmentPosition = offset;
        
        // One curve per channel
        for (var curveIndex = 0; curveIndex < count; ++curveIndex)
        {
            var curveOffset = curveIndex * CurveLength;
            var curve = curves.Span.Slice(curveOffset, CurveLength);
            
            if (!TryEvaluateCurve(tag, ref with4AlignmentPosition, curve))
            {
                curves.Dispose();
                return false;
            }

            // Align to a 4-byte boundary
            with4AlignmentPosition = (with4AlignmentPosition + 3) & ~3;
        }

        return true;
    }
    
    /// <summary>
    /// Parameters are read in the order gamma, a, b, c, d, e, f, so p[0] is the exponent. Inputs
    /// that would take a negative base to a power are clamped so the result is 0 rather than NaN.
    /// </summary>
    private static float EvaluateParametric(
        int functionType,
        ReadOnlySpan<float> p,
        float x)
    {
        switch (functionType)
        {
            // Per the spec at https://color.org/specification/ICC.1-2022-05.pdf:
            // "For any values in the 'proc(curve)' function that are out of range (for example,
            // below 0.0 or above 1.0), 'proc(curve)' should be clipped before and/or after each
            // function operation to avoid taking negative numbers to fractional-order powers
            // or other functional operations."
            // This is important, because the ICC calculator's functions are undefined for values outside of the ranges
            // that the mathematics is defined for.

            case 0: // Y = X^Gamma
                return MathF.Pow(MathF.Max(x, 0f), p[0]);
                
            case 1: // X >= -(b/a)   Y = (aX + b)^Gamma
                var a = p[0];
                var b = p[1];
                var c = p[2];
                
                // !(x >= ...) is also true when -c/b is NaN, so such inputs yield 0.
                if (b == 0f || !(x >= -c / b))
                {
                    return 0f;
                }
                
                return MathF.Pow(MathF.Max(b * x + c, 0f), a);
                
            case 2: // X >= -(b/a)   Y = (aX + b)^Gamma + c     ;   X < -(b/a)   Y = c
                
                var a1 = p[0];
                var b1 = p[1];
                var c1 = p[2];
                var d = p[3];
                
                return (b1 != 0f && x >= -c1 / b1 ? MathF.Pow(MathF.Max(b1 * x + c1, 0f), a1) : 0f) + d;
                
            case 3: // X >= d   Y = (aX + b)^Gamma ;   X < d    Y = cX
                
                var a2 = p[0];
                var b2 = p[1];
                var c2 = p[2];
                var d1 = p[3];
                var e = p[4];
                
                return x >= e ? MathF.Pow(MathF.Max(b2 * x + c2, 0f), a2) : d1 * x;
                
            case 4: // X >= d       Y = (aX + b)^Gamma + e      ;   X < d        Y = cX + f
                var a3 = p[0];
                var b3 = p[1];
                var c3 = p[2];
                var d2 = p[3];
                var e1 = p[4];
                var f = p[5];
                var g = p[6];
                
                return x >= e1 ? MathF.Pow(MathF.Max(b3 * x + c3, 0f), a3) + f : d2 * x + g;
            
            // Unknown types pass the input through unchanged instead of failing.
            default: // Invalid; curve is ignored
                return x;
        }
    }

    private readonly int gridX;
    private readonly int gridY;
    private readonly int gridZ;
    private RentedArray<float> aCurves;
    private RentedArray<float> clut;
    private RentedArray<float> mCurves;
    private RentedArray<float> matrix;
    private RentedArray<float> bCurves;
    private readonly bool pcsIsLab;

    private IccLutAToBRgbConverter(
        bool pcsIsLab,
        int gridX,
        int gridY,
        int gridZ,
        RentedArray<float> aCurves,
        RentedArray<float> clut,
        RentedArray<float> mCurves,
        RentedArray<float> matrix,
        RentedArray<float> bCurves)
    {
        this.gridX = gridX;
        this.gridY = gridY;
        this.gridZ = gridZ;
        this.aCurves = aCurves;
        this.clut = clut;
        this.mCurves = mCurves;
        this.matrix = matrix;
        this.bCurves = bCurves;
        this.pcsIsLab = pcsIsLab;
    }

    protected override void Dispose(bool disposing)
    {
        this.aCurves.Dispose();
        this.clut.Dispose();
        this.mCurves.Dispose();
        this.matrix.Dispose();
        this.bCurves.Dispose();

        base.Dispose(disposing);
    }

    public int GridX => this.gridX;
    
    public int GridY => this.gridY;
    
    public int GridZ => this.gridZ;
    
    public ReadOnlySpan<float> ACurves => this.aCurves.Span;
    
    public ReadOnlySpan<float> Clut => this.clut.Span;
    
    public ReadOnlySpan<float> MCurves => this.mCurves.Span;
    
    public ReadOnlySpan<float> Matrix => this.matrix.Span;
    
    public ReadOnlySpan<float> BCurves => this.bCurves.Span;
    
    public bool PcsIsLab => this.pcsIsLab;

    /// <summary>
    /// Trilinear lookup over the gridX x gridY x gridZ CLUT. Inputs are clamped to [0, 1], and grid
    /// indices are clamped to size - 2 so that index + 1 always stays in range.
    /// </summary>
    private (float r, float g, float b) InterpClut(float r, float g, float b)
    {
        // Clamp and remap current range to grid range
        var x = Math.Clamp(r, 0f, 1f) * (gridX - 1);
        var y = Math.Clamp(g, 0f, 1f) * (gridY - 1);
        var z = Math.Clamp(b, 0f, 1f) * (gridZ - 1);

        // Find floor (i.e. "truncate toward zero") of grid coordinates
        var ix = Math.Clamp((int)MathF.Floor(x), 0, gridX - 2);
        var iy = Math.Clamp((int)MathF.Floor(y), 0, gridY - 2);
        var iz = Math.Clamp((int)MathF.Floor(z), 0, gridZ - 2);

        // Compute the distances to the floor, which we use as the various interpolation factors
        var fx = x - ix;
        var fy = y - iy;
        var fz = z - iz;
        
        // We're going to perform trilinear interpolation, meaning that we take each of the eight nearest
        // points in the CLUT cube, interpolate the R channels, interpolate the G channels, and interpolate the B
        // channels, averaging them together based on their proportionate closeness to the points being interpolated

        var outR = 0f;
        var outG = 0f;
        var outB = 0f;

        for (var i = 0; i < 8; ++i)
        {
            // For each value represented by 'i', find out whether in binary each of the bits is 0 or 1. If the bit
            // is zero, we want to use that point's 'result' value directly, and if the bit is one we want to look
            // up and add the result value in the corresponding lookup table for each value, scaling it by distance
            // from the floor (using either the fx, fy, or fz value).

            var jx = (i & 0b001);
            var jy = (i & 0b010) >> 1;
            var jz = (i & 0b100) >> 2;

            var weight =
                (jx == 1 ? fx : (1f - fx))
                * (jy == 1 ? fy : (1f - fy))
                * (jz == 1 ? fz : (1f - fz));

            // The index is laid out X-major, then Y, then Z, with 3 floats per point. For example,
            // in a 2x2x2 grid, point (1,0,1) is at ((1*2+0)*2+1)*3 = 15.
            var clutIndex = (((
                (ix + jx) * gridY + (iy + jy)) * gridZ + (iz + jz))
                * 3);

            // The CLUT was a flat three-dimensional array with interleaved R,G,B values, so we only want to add the
            // amount to the proper color from each weighted value
            outR += weight * this.clut[clutIndex];
            outG += weight * this.clut[clutIndex + 1];
            outB += weight * this.clut[clutIndex + 2];
        }

        return (outR, outG, outB);
    }

    public (double r, double g, double b) RgbToSrgb(double r, double g, double b)
    {
        // Literature: http://www.brucelindbloom.com/index.html?Eqn_XYZ_to_LinearRGB.html
        var (linR, linG, linB) = RgbToLinearSrgb(r, g, b);
        
        var (encR, encG, encB) = (
            IccPcsConversions.SrgbEncode(linR),
            IccPcsConversions.SrgbEncode(linG),
            IccPcsConversions.SrgbEncode(linB));

        return (encR, encG, encB);
    }

    public (double r, double g, double b) RgbToLinearSrgb(double r, double g, double b)
    {
        var (x, y, z) = RgbToXyzD50(r, g, b);
        
        // Per https://www.brucelindbloom.com/index.html?Eqn_XYZ_to_RGB.html
        // 'M', lRGB <-> XYZ
        return IccPcsConversions.XyzD50ToLinearSrgb(x, y, z);
    }
    
    /// <summary>
    /// The pipeline order is A curves, CLUT, M curves, optional matrix, B curves, then PCS
    /// decoding. The order matters because every curve clamps its input to [0, 1].
    /// </summary>
    public (double x, double y, double z) RgbToXyzD50(double r, double g, double b)
    {
        var aCurves = ACurves;
        
        var aR = SampleCurve(aCurves, 0, (float)r);
        var aG = SampleCurve(aCurves, 1, (float)g);
        var aB = SampleCurve(aCurves, 2, (float)b);

        var (intR, intG, intB) = InterpClut(aR, aG, aB);

        var curves = MCurves;
        
        var mR = SampleCurve(curves, 0, intR); // (M,[1]) curve
        var mG = SampleCurve(curves, 1, intG); // (M,[2]) curve
        var mB = SampleCurve(curves, 2, intB); // (M,[3]) curve

        // Intermediate space.. typically XYZ or LAB
        float i, j, k;

        var matrix = Matrix;

        // The matrix multiplies by rows, and entries 9 to 11 are added as offsets after the
        // multiply.
        if (matrix is { IsEmpty: false })
        {
            i = matrix[0] * mR + matrix[1] * mG + matrix[2] * mB + matrix[9];
            j = matrix[3] * mR + matrix[4] * mG + matrix[5] * mB + matrix[10];
            k = matrix[6] * mR + matrix[7] * mG + matrix[8] * mB + matrix[11];
        }
        else
        {
            i = mR;
            j = mG;
            k = mB;
        }

        curves = BCurves;
        
        // Apply B curves to this intermediate space to obtain the final output space
        var bR = SampleCurve(curves, 0, i); // (B,[1]) curve
        var bG = SampleCurve(curves, 1, j); // (B,[2]) curve
        var bB = SampleCurve(curves, 2, k); // (B,[3]) curve

        // For Lab, normalised values map to L in 0..100 and a/b in -128..127; for example, (0.5,
        // 0.5, 0.5) decodes to L=50, a=-0.5, b=-0.5. For XYZ, 1.0 maps to the u1Fixed15 maximum.
        return pcsIsLab
            ? IccPcsConversions.LabToXyzD50(
                l: bR * 100d,
                a: bG * 255d - 128d,
                b: bB * 255d - 128d)
            : (x: bR * XyzMaxValue, y: bG * XyzMaxValue, z: bB * XyzMaxValue);
    }

    /// <summary>
    /// Linear interpolation within a single channel of a 1024-point curve. For example, x=0.5 gives
    /// position 511.5, so the result is the mean of samples 511 and 512.
    /// </summary>
    private static float SampleCurve(ReadOnlySpan<float> curves, int channel, float x)
    {
        var samples = CurveLength;
        
        // Clamp and remap input to curve grid size
        var position = Math.Clamp(x, 0f, 1f) * (samples - 1);

        // Truncate to [0, 1023], as well as N and N + 1
        var n = (int)MathF.Floor(position);
        var nPlus1 = Math.Min(n + 1, samples - 1);
            
        // Compute distance between the 'truncated' grid of n and n + 1 and the actual coordinate
        var a = position - n;
            
        // Lerp between n and n + 1 according to the distance to each
        return curves[(channel * samples) + n] * (1f - a) + curves[(channel * samples) + nPlus1] * a;
    }
}
