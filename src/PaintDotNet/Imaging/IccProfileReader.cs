using System.Buffers.Binary;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static class IccProfileReader
{
    /// <summary>
    /// Reads the 'cicp' tag: a 4-byte type signature, 4 reserved bytes, then the colour parameters
    /// from offset 8; at least 12 bytes are required.
    /// </summary>
    public static bool TryReadCicp(ReadOnlySpan<byte> profile, out CicpColorSpace cicpColorSpace)
    {
        if (!TryGetTagData(profile, IccPrimitives.Sig("cicp"), out var cicpData) ||
            cicpData.Length < 12)
        {
            cicpColorSpace = default;
            return false;
        }

        uint typeSignature = BinaryPrimitives.ReadUInt32BigEndian(cicpData);

        if (typeSignature != IccPrimitives.Sig("cicp"))
        {
            cicpColorSpace = default;
            return false;
        }

        // The remainder from offset 8 is handed to CicpColorSpace; the length check above
        // guarantees at least 4 bytes here.
        cicpColorSpace = new(cicpData[8..]);

        return true;
    }

    /// <summary>
    /// Attempts to read the red, green, and blue colorant values from the XYZ tags (rXYZ, gXYZ, bXYZ)
    /// of an ICC profile.
    /// </summary>
    /// <param name="profile">The byte data of the ICC profile.</param>
    /// <returns>The (R,G,B) colorants as a tuple, or <see langword="null"/> if unsuccessful.</returns>
    public static (Vector3Double r, Vector3Double g, Vector3Double b)? TryReadXyzColorants(
        ReadOnlySpan<byte> profile)
    {
        // All three tags must be present and valid; if any one fails, the whole result is null
        // rather than a partial tuple.
        if (TryReadXyzTag(profile, IccPrimitives.Sig("rXYZ"), out var r) &&
            TryReadXyzTag(profile, IccPrimitives.Sig("gXYZ"), out var g) &&
            TryReadXyzTag(profile, IccPrimitives.Sig("bXYZ"), out var b))
        {
            return (r, g, b);
        }

        return null;
    }

    /// <summary>
    /// Attempts to read the red-channel TRC (tone response curve) from an ICC profile.
    /// </summary>
    /// <param name="profile">The byte data of the ICC profile.</param>
    /// <returns>The TRC parameters, or <see langword="null"/> if unsuccessful.</returns>
    public static IccParametricCurve? TryReadRgbTrc(ReadOnlySpan<byte> profile)
    {
        // Only the red curve is read, and it stands for all three channels. The 8 bytes cover the
        // type signature plus the reserved field.
        if (!TryGetTagData(profile, IccPrimitives.Sig("rTRC"), out var tag) ||
            tag.Length < sizeof(uint) * 2)
        {
            return null;
        }

        uint type = BinaryPrimitives.ReadUInt32BigEndian(tag);

        if (type == IccPrimitives.Sig("para"))
        {
            return TryReadParaCurve(tag);
        }
        else if (type == IccPrimitives.Sig("curv"))
        {
            return TryReadCurvCurve(tag);
        }

        // Any tag type other than 'para' or 'curv' is not understood and gives null.
        return null;
    }

    /// <summary>
    /// Attempts to read raw TRC curve samples from an ICC profile's rTRC tag as a 'curv' curve.
    /// </summary>
    /// <param name="profile">The byte data of the ICC profile.</param>
    /// <returns>
    /// The normalized sample values as [0,1], or <see langword="null"/> if unsuccessful.
    /// </returns>
    public static double[]? TryReadRgbTrcSamples(ReadOnlySpan<byte> profile)
    {
        if (!TryGetTagData(profile, IccPrimitives.Sig("rTRC"), out var tag) ||
            tag.Length < sizeof(uint) * 3)
        {
            return null;
        }

        uint type = BinaryPrimitives.ReadUInt32BigEndian(tag);

        if (type != IccPrimitives.Sig("curv"))
        {
            return null;
        }

        // The sample count sits at offset 8, after the signature and reserved bytes; the samples
        // start at offset 12.
        uint count = BinaryPrimitives.ReadUInt32BigEndian(tag[(sizeof(uint) * 2)..]);

        // Must be at least 2 samples per ICC spec (count==0 is identity, count==1 is gamma).
        // Upper bound prevents enormous allocations from malformed profiles.

        if (count < 2u || count > int.MaxValue || tag.Length < sizeof(uint) * 3 + (long)count * sizeof(ushort))
        {
            return null;
        }

        var countInt32 = (int)count;
        // Each sample is a big-endian uint16 scaled into [0,1]. For example, 32768 / 65535 is
        // about 0.50001.
        var samples = new double[countInt32];

        for (int i = 0; i < countInt32; i++)
        {
            samples[i] = BinaryPrimitives.ReadUInt16BigEndian(tag[(sizeof(uint) * 3 + i * sizeof(ushort))..]) / 65535.0;
        }

        return samples;
    }

    /// <summary>
    /// The layout is signature (4), reserved (4), function type (2), reserved (2), then s15Fixed16
    /// parameters from offset 12.
    /// </summary>
    private static IccParametricCurve? TryReadParaCurve(ReadOnlySpan<byte> tag)
    {
        // 12 byte header + parameter data
        if (tag.Length < 12)
        {
            return null;
        }

        ushort functionTypeU16 = BinaryPrimitives.ReadUInt16BigEndian(tag[8..]);

        IccParametricCurveFunctionType functionType = (IccParametricCurveFunctionType)functionTypeU16;

        // The function type decides how many parameters follow. An unknown type or a truncated tag
        // gives null.
        if (!functionType.TryGetParameterCount(out int parameterCount) ||
            tag.Length < 12 + (parameterCount * 4))
        {
            return null;
        }

        // Parameter area is 7 fixed elements of s15Fixed16 (4 bytes each)

        Span<double> cmsParams = stackalloc double[7];
        // Parameters past parameterCount stay zero, so the constructor always receives all seven
        // values.
        cmsParams.Clear();

        for (int i = 0; i < parameterCount; ++i)
        {
            cmsParams[i] = IccPrimitives.ReadS15Fixed16(tag[(12 + i * 4)..]);
        }

        return new IccParametricCurve(
            functionType,
            cmsParams[0],
            cmsParams[1],
            cmsParams[2],
            cmsParams[3],
            cmsParams[4],
            cmsParams[5],
            cmsParams[6]);
    }

    /// <summary>
    /// Only an empty table, a single gamma value, or a sampled curve that is close to linear is
    /// turned into a curve; any other sampled curve gives null.
    /// </summary>
    private static IccParametricCurve? TryReadCurvCurve(ReadOnlySpan<byte> tag)
    {
        if (tag.Length < 12)
        {
            return null;
        }

        // "curv" type stores a gamma value as 8.8 fixed-point (u8Fixed8Number) when count == 1.
        const uint CgammaMagic = 0x01;

        uint count = BinaryPrimitives.ReadUInt32BigEndian(tag[8..]);

        if (count == 0)
        {
            // Identity transfer function
            return IccParametricCurve.Gamma(1.0);
        }
        else if (count == CgammaMagic)
        {
            // Single-value gamma, 8.8 fixed-point at offset 12
            if (tag.Length < 14)
            {
                return null;
            }

            // For example, 0x0233 is 563 / 256, about 2.2.
            ushort gamma88 = BinaryPrimitives.ReadUInt16BigEndian(tag[12..]);
            // Convert 8.8 fixed-point to double
            return IccParametricCurve.Gamma(gamma88 / 256.0);
        }
        else if (count > int.MaxValue || tag.Length < 12 + (long)count * 2)
        {
            return null;
        }

        var countInt32 = (int)count;
        double s0 = BinaryPrimitives.ReadUInt16BigEndian(tag[12..]) / 65535.0;
        // Only the first, middle and last samples are checked. For count 5, the middle is index 2,
        // at byte offset 12 + 4.
        double smid = BinaryPrimitives.ReadUInt16BigEndian(tag[(12 + countInt32 / 2 * 2)..]) / 65535.0;
        double s1 = BinaryPrimitives.ReadUInt16BigEndian(tag[(12 + (countInt32 - 1) * 2)..]) / 65535.0;

        // Detect linear identity curves produced by some tools
        if (Math.Abs(s0) < 0.01 && Math.Abs(smid - 0.5) < 0.02 && Math.Abs(s1 - 1.0) < 0.01)
        {
            return IccParametricCurve.Gamma(1.0);
        }

        return null;
    }

    private static bool TryReadXyzTag(
        ReadOnlySpan<byte> profile,
        uint signature,
        out Vector3Double xyz)
    {
        // An XYZ tag holds a signature, 4 reserved bytes and then three s15Fixed16 values at
        // offsets 8, 12 and 16, so it needs 20 bytes.
        if (!TryGetTagData(profile, signature, out var data) ||
            data.Length < 20 ||
            BinaryPrimitives.ReadUInt32BigEndian(data) != IccPrimitives.Sig("XYZ "))
        {
            xyz = default;
            return false;
        }

        xyz = new(
            IccPrimitives.ReadS15Fixed16(data[8..]),
            IccPrimitives.ReadS15Fixed16(data[12..]),
            IccPrimitives.ReadS15Fixed16(data[16..]));

        return true;
    }

    private static bool TryGetTagData(ReadOnlySpan<byte> profile, uint signature, out ReadOnlySpan<byte> tagData)
    {
        tagData = default;

        if (!IccTagTable.TryReadHeader(profile, out int tagCount, out int tableEnd))
        {
            return false;
        }

        for (int i = 0; i < tagCount; i++)
        {
            bool isValid = IccTagTable.TryReadEntry(
                profile,
                i,
                tableEnd,
                out uint tagSignature,
                out int dataOffset,
                out int dataSize);

            // The first valid entry with a matching signature wins. Invalid entries are skipped,
            // so a later duplicate of the same signature can still match.
            if (tagSignature == signature && isValid)
            {
                tagData = profile.Slice(dataOffset, dataSize);
                return true;
            }
        }

        return false;
    }
}
