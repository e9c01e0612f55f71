using System;
using System.Buffers.Binary;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// The colorimetry of a linear RGB colour space: how much each of its channels adds to the
/// luminance (Y) of a colour, so that R*w.X + G*w.Y + B*w.Z is the luminance of a linear pixel.
/// The weights are the Y row of the space's RGB-to-XYZ matrix and sum to 1 for its white.
/// </summary>
public sealed class LinearRgbColorimetry
{
    /// <summary>
    /// The Rec. 709 weights, which sRGB and scRGB share; used for a DXGI colour space and for a
    /// profile without colorant tags.
    /// </summary>
    private static readonly Vector3Double rec709LuminanceWeights = new(0.2126, 0.7152, 0.0722);

    public Vector3Double LuminanceWeights { get; }

    private LinearRgbColorimetry(Vector3Double luminanceWeights)
    {
        LuminanceWeights = luminanceWeights;
    }

    /// <summary>
    /// Reads the weights from a colour context: a simple profile from its primaries and white
    /// point, an ICC profile from the Y of its red, green and blue colorant tags.
    /// </summary>
    public static LinearRgbColorimetry Create(IDeviceColorContext colorContext)
    {
        ArgumentNullException.ThrowIfNull(colorContext);

        switch (colorContext.Type)
        {
            case DeviceColorContextType.Simple:
                SimpleColorProfile profile = colorContext.SimpleColorProfile;
                return new LinearRgbColorimetry(FromPrimaries(
                    profile.RedPrimary, profile.GreenPrimary, profile.BluePrimary,
                    new Vector3Double(profile.WhitePointXZ.X, 1.0, profile.WhitePointXZ.Y)));

            case DeviceColorContextType.Profile:
                return new LinearRgbColorimetry(
                    TryFromIccColorants(colorContext.GetProfileBytes().Span) ?? rec709LuminanceWeights);

            default:
                return new LinearRgbColorimetry(rec709LuminanceWeights);
        }
    }

    /// <summary>
    /// The Y row of the RGB-to-XYZ matrix: each primary (x, y) is the column (x/y, 1, (1-x-y)/y)
    /// scaled by S, where S solves M*S = white, so the Y of each column is S itself.
    /// </summary>
    internal static Vector3Double FromPrimaries(Point2Float red, Point2Float green, Point2Float blue, Vector3Double white)
    {
        Span<double> m = stackalloc double[9];
        ReadOnlySpan<Point2Float> primaries = [red, green, blue];
        for (int i = 0; i < 3; ++i)
        {
            double x = primaries[i].X;
            double y = primaries[i].Y;
            m[i] = x / y;
            m[3 + i] = 1.0;
            m[6 + i] = (1.0 - x - y) / y;
        }

        // Cramer's rule for M*S = white.
        double det = Det3(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8]);
        double sr = Det3(white.x, m[1], m[2], white.y, m[4], m[5], white.z, m[7], m[8]) / det;
        double sg = Det3(m[0], white.x, m[2], m[3], white.y, m[5], m[6], white.z, m[8]) / det;
        double sb = Det3(m[0], m[1], white.x, m[3], m[4], white.y, m[6], m[7], white.z) / det;
        return new Vector3Double(sr, sg, sb);
    }

    private static double Det3(double a, double b, double c, double d, double e, double f, double g, double h, double i)
    {
        return a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
    }

    /// <summary>
    /// The Y (s15Fixed16) of the rXYZ, gXYZ and bXYZ tags of an ICC profile, or null when the
    /// profile lacks one of them.
    /// </summary>
    internal static Vector3Double? TryFromIccColorants(ReadOnlySpan<byte> profile)
    {
        const int headerSize = 128;
        if (profile.Length < headerSize + 4)
        {
            return null;
        }

        double? rY = null, gY = null, bY = null;
        uint tagCount = BinaryPrimitives.ReadUInt32BigEndian(profile.Slice(headerSize));
        for (uint t = 0; t < tagCount; ++t)
        {
            int entry = headerSize + 4 + (int)t * 12;
            if (entry + 12 > profile.Length)
            {
                return null;
            }

            uint signature = BinaryPrimitives.ReadUInt32BigEndian(profile.Slice(entry));
            int offset = (int)BinaryPrimitives.ReadUInt32BigEndian(profile.Slice(entry + 4));
            int size = (int)BinaryPrimitives.ReadUInt32BigEndian(profile.Slice(entry + 8));

            // An XYZType holds 'XYZ ', 4 reserved bytes, then X, Y and Z.
            if (size < 20 || offset < 0 || offset + 20 > profile.Length)
            {
                continue;
            }

            double y = BinaryPrimitives.ReadInt32BigEndian(profile.Slice(offset + 12)) / 65536.0;
            switch (signature)
            {
                case 0x7258595A: rY = y; break; // 'rXYZ'
                case 0x6758595A: gY = y; break; // 'gXYZ'
                case 0x6258595A: bY = y; break; // 'bXYZ'
            }
        }

        return rY is double r && gY is double g && bY is double b ? new Vector3Double(r, g, b) : null;
    }
}
