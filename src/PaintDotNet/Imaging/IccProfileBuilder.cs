/*
 * Builds a complete ICC matrix/TRC RGB profile in memory from a description string, xy primaries
 * and one parametric transfer curve. BuildMatrixTrcProfile encodes each tag as its own byte array
 * and hands the list of signatures and arrays to Assemble. Assemble lays out the 128-byte header,
 * the tag table and the tag data, aligned to 4 bytes. Arrays passed more than once by reference
 * are stored once, so the three TRC entries share one data block.
 */
using PaintDotNet.Rendering;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

internal static partial class IccProfileBuilder
{
    /// <summary>
    /// CIE XYZ of the D50 illuminant, with Y normalized to 1; it is written as the wtpt tag, so the
    /// stored white point is always D50.
    /// </summary>
    private static readonly Vector3Double d50Xyz = new(0.9642, 1.0, 0.8249);

    // https://en.wikipedia.org/wiki/Chromatic_adaptation#Comparison_of_some_chromatic_adaptation_transforms
    private static readonly Matrix3x3Double bradford = Matrix3x3Double.FromRows(
        new(0.8951, 0.2664, -0.1614),
        new(-0.7502, 1.7135, 0.0367),
        new(0.0389, -0.0685, 1.0296));

    public static byte[] BuildMatrixTrcProfile(
        string description,
        in RgbPrimariesXY primaries,
        in IccParametricCurve transferCurve)
    {
        // The adaptation matrix goes into the chad tag, and the three colorants go into rXYZ, gXYZ
        // and bXYZ.
        var (adaptation, red, green, blue) = ComputeD50ColorantsAndAdaptation(in primaries);

        byte[] descTag = BuildTextTag(description);
        byte[] cprtTag = BuildTextTag("Public Domain");
        byte[] wtptTag = BuildXyzTag(d50Xyz);
        byte[] rXYZTag = BuildXyzTag(red);
        byte[] gXYZTag = BuildXyzTag(green);
        byte[] bXYZTag = BuildXyzTag(blue);
        // One curve array serves all three channels; passing the same reference three times lets
        // Assemble point all three entries at one offset.
        byte[] trcTag = BuildParaTag(in transferCurve);
        byte[] chadTag = BuildChadTag(adaptation);

        ReadOnlySpan<(uint signature, byte[] data)> tags =
        [
            (IccPrimitives.Sig("desc"), descTag),
            (IccPrimitives.Sig("wtpt"), wtptTag),
            (IccPrimitives.Sig("rXYZ"), rXYZTag),
            (IccPrimitives.Sig("gXYZ"), gXYZTag),
            (IccPrimitives.Sig("bXYZ"), bXYZTag),
            (IccPrimitives.Sig("rTRC"), trcTag),
            (IccPrimitives.Sig("gTRC"), trcTag),
            (IccPrimitives.Sig("bTRC"), trcTag),
            (IccPrimitives.Sig("cprt"), cprtTag),
            (IccPrimitives.Sig("chad"), chadTag),
        ];

        return Assemble(tags);
    }

    /// <summary>
    /// Returns only the colorants and drops the adaptation matrix.
    /// </summary>
    public static (Vector3Double red, Vector3Double green, Vector3Double blue) ComputeD50Colorants(in RgbPrimariesXY primaries)
    {
        var (_, red, green, blue) = ComputeD50ColorantsAndAdaptation(in primaries);
        return (red, green, blue);
    }

    /// <summary>
    /// Data is deduplicated by array reference, not by content, so equal but distinct arrays are
    /// both written. Offsets are handed out in first-seen order, and each block is padded to a
    /// multiple of 4 with zero bytes. With the ten tags above, the table ends at 132 + 10 × 12 =
    /// 252, which is already aligned, so the first tag lands at 252.
    /// </summary>
    private static byte[] Assemble(ReadOnlySpan<(uint signature, byte[] data)> tags)
    {
        const int headerAndCountSize = 128 + 4;
        const int entrySize = 12;

        int tableEnd = headerAndCountSize + tags.Length * entrySize;
        int firstDataOffset = IccPrimitives.Align4(tableEnd);

        var offsets = new Dictionary<byte[], int>(ReferenceEqualityComparer.Instance);
        var placements = new List<(int offset, byte[] data)>();
        int nextOffset = firstDataOffset;

        foreach (var (_, data) in tags)
        {
            if (!offsets.ContainsKey(data))
            {
                offsets.Add(data, nextOffset);
                placements.Add((nextOffset, data));
                nextOffset += IccPrimitives.Align4(data.Length);
            }
        }

        int totalSize = nextOffset;
        byte[] profile = new byte[totalSize];
        Span<byte> span = profile;

        // The header needs the final size, which is known only after every offset has been
        // assigned.
        WriteHeader(span, totalSize);

        // The count includes repeats: every signature gets its own table entry even when its data
        // is shared.
        BinaryPrimitives.WriteUInt32BigEndian(span[128..], (uint)tags.Length);

        int entryOffset = headerAndCountSize;
        foreach (var (signature, data) in tags)
        {
            BinaryPrimitives.WriteUInt32BigEndian(span[entryOffset..], signature);
            BinaryPrimitives.WriteUInt32BigEndian(span[(entryOffset + 4)..], (uint)offsets[data]);
            BinaryPrimitives.WriteUInt32BigEndian(span[(entryOffset + 8)..], (uint)data.Length);
            entryOffset += entrySize;
        }

        foreach (var (offset, data) in placements)
        {
            data.CopyTo(span[offset..]);
        }

        return profile;
    }

    /// <summary>
    /// Builds an mluc tag with one en-US record: a 16-byte header, one 12-byte record, then
    /// UTF-16BE text at offset 28. There is no terminator, so "sRGB" gives 8 text bytes and a
    /// 36-byte tag.
    /// </summary>
    private static byte[] BuildTextTag(string text)
    {
        int recordsSize = text.Length * 2;
        byte[] tag = new byte[28 + recordsSize];
        Span<byte> span = tag;

        BinaryPrimitives.WriteUInt32BigEndian(span[0..], IccPrimitives.Sig("mluc"));
        BinaryPrimitives.WriteUInt32BigEndian(span[8..], 1);
        BinaryPrimitives.WriteUInt32BigEndian(span[12..], 12);
        BinaryPrimitives.WriteUInt16BigEndian(span[16..], 0x656E); // "en"
        BinaryPrimitives.WriteUInt16BigEndian(span[18..], 0x5553); // "US"
        BinaryPrimitives.WriteUInt32BigEndian(span[20..], (uint)recordsSize);
        BinaryPrimitives.WriteUInt32BigEndian(span[24..], 28);

        for (int i = 0; i < text.Length; ++i)
        {
            BinaryPrimitives.WriteUInt16BigEndian(span[(28 + i * 2)..], text[i]);
        }

        return tag;
    }

    /// <summary>
    /// The 20-byte XYZ type holds the signature, four reserved zero bytes, then X, Y and Z as
    /// s15Fixed16 values.
    /// </summary>
    private static byte[] BuildXyzTag(Vector3Double xyz)
    {
        byte[] tag = new byte[20];
        Span<byte> span = tag;

        BinaryPrimitives.WriteUInt32BigEndian(span[0..], IccPrimitives.Sig("XYZ "));
        IccPrimitives.WriteS15Fixed16(span[8..], xyz.X);
        IccPrimitives.WriteS15Fixed16(span[12..], xyz.Y);
        IccPrimitives.WriteS15Fixed16(span[16..], xyz.Z);

        return tag;
    }

    /// <summary>
    /// The function type goes at byte 8, followed by ParameterCount values taken in the order G, A,
    /// B, C, D, E, F. A count of 1 writes only G, giving a 16-byte tag.
    /// </summary>
    private static byte[] BuildParaTag(in IccParametricCurve curve)
    {
        int parameterCount = curve.ParameterCount;
        byte[] tag = new byte[12 + parameterCount * 4];
        Span<byte> span = tag;

        BinaryPrimitives.WriteUInt32BigEndian(span[0..], IccPrimitives.Sig("para"));
        BinaryPrimitives.WriteUInt16BigEndian(span[8..], (ushort)curve.FunctionType);

        ReadOnlySpan<double> p =
        [
            curve.G, curve.A, curve.B, curve.C, curve.D, curve.E, curve.F,
        ];

        for (int i = 0; i < parameterCount; ++i)
        {
            IccPrimitives.WriteS15Fixed16(span[(12 + i * 4)..], p[i]);
        }

        return tag;
    }

    /// <summary>
    /// The 44-byte tag has an 8-byte header and nine s15Fixed16 entries written row by row: i / 3
    /// is the row and i % 3 the column.
    /// </summary>
    private static byte[] BuildChadTag(Matrix3x3Double matrix)
    {
        byte[] tag = new byte[44];
        Span<byte> span = tag;

        BinaryPrimitives.WriteUInt32BigEndian(span[0..], IccPrimitives.Sig("sf32"));

        for (int i = 0; i < 9; ++i)
        {
            IccPrimitives.WriteS15Fixed16(span[(8 + i * 4)..], matrix[i / 3, i % 3]);
        }

        return tag;
    }

    /// <summary>
    /// Scales the chromaticity so that Y = 1; for example, x = 0.3127 and y = 0.3290 give X ≈
    /// 0.9505 and Z ≈ 1.0891.
    /// </summary>
    private static Vector3Double XyToXyz(Point2Double xy)
    {
        return new Vector3Double(xy.X / xy.Y, 1.0, (1.0 - xy.X - xy.Y) / xy.Y);
    }

    /// <summary>
    /// Each column holds one primary's XYZ, scaled so that RGB (1, 1, 1) maps exactly to the white
    /// point's XYZ.
    /// </summary>
    private static Matrix3x3Double ComputeRgbToXyz(in RgbPrimariesXY primaries)
    {
        Vector3Double r = XyToXyz(primaries.Red);
        Vector3Double g = XyToXyz(primaries.Green);
        Vector3Double b = XyToXyz(primaries.Blue);
        Vector3Double w = XyToXyz(primaries.White);

        // M * (SR, SG, SB) = W  =>  (SR, SG, SB) = M^-1 * W
        Vector3Double s = Matrix3x3Double.FromColumns(r, g, b).Inverse.Transform(w);

        return Matrix3x3Double.FromColumns(r * s.X, g * s.Y, b * s.Z);
    }
}
