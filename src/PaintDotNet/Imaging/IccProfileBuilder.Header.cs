using PaintDotNet.Rendering;
using System;
using System.Buffers.Binary;

namespace PaintDotNet.Imaging;

internal static partial class IccProfileBuilder
{
    /// <summary>
    /// The colorants of the primaries (the columns of their RGB to XYZ matrix), adapted from the
    /// primaries' own white to D50 with the Bradford transform, and that adaptation matrix (what
    /// the chad tag holds): A = B^-1 * diag(B * D50 / B * W) * B, colorants = A * M.
    /// </summary>
    private static (Matrix3x3Double adaptation, Vector3Double red, Vector3Double green, Vector3Double blue) ComputeD50ColorantsAndAdaptation(
        in RgbPrimariesXY primaries)
    {
        Matrix3x3Double rgbToXyz = ComputeRgbToXyz(in primaries);
        Vector3Double sourceWhite = XyToXyz(primaries.White);

        Vector3Double sourceCone = bradford.Transform(sourceWhite);
        Vector3Double d50Cone = bradford.Transform(d50Xyz);
        Matrix3x3Double adaptation = bradford.Inverse * Matrix3x3Double.Diagonal(d50Cone / sourceCone) * bradford;

        Matrix3x3Double adapted = adaptation * rgbToXyz;
        Vector3Double red = new(adapted[0, 0], adapted[1, 0], adapted[2, 0]);
        Vector3Double green = new(adapted[0, 1], adapted[1, 1], adapted[2, 1]);
        Vector3Double blue = new(adapted[0, 2], adapted[1, 2], adapted[2, 2]);

        return (adaptation, red, green, blue);
    }

    /// <summary>
    /// Writes the 128-byte ICC header of the profiles built here: version 4.3, a display
    /// ('mntr') profile of RGB data with XYZ as connection space, perceptual intent, the D50
    /// illuminant, and zeros for the CMM, date, platform, flags, device, creator and profile ID
    /// (an ID of zero means none was computed).
    /// </summary>
    private static void WriteHeader(Span<byte> span, int totalSize)
    {
        span[..128].Clear();

        BinaryPrimitives.WriteUInt32BigEndian(span[0..], (uint)totalSize);
        BinaryPrimitives.WriteUInt32BigEndian(span[8..], 0x04300000); // 4.3.0.0
        BinaryPrimitives.WriteUInt32BigEndian(span[12..], IccPrimitives.Sig("mntr"));
        BinaryPrimitives.WriteUInt32BigEndian(span[16..], IccPrimitives.Sig("RGB "));
        BinaryPrimitives.WriteUInt32BigEndian(span[20..], IccPrimitives.Sig("XYZ "));
        BinaryPrimitives.WriteUInt32BigEndian(span[36..], IccPrimitives.Sig("acsp"));
        BinaryPrimitives.WriteUInt32BigEndian(span[64..], 0); // perceptual
        IccPrimitives.WriteS15Fixed16(span[68..], d50Xyz.X);
        IccPrimitives.WriteS15Fixed16(span[72..], d50Xyz.Y);
        IccPrimitives.WriteS15Fixed16(span[76..], d50Xyz.Z);
    }
}
