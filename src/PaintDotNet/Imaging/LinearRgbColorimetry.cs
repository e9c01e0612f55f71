using System;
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
                    IccProfileReader.TryReadXyzColorants(colorContext.GetProfileBytes().Span) is { } colorants
                        ? new Vector3Double(colorants.r.Y, colorants.g.Y, colorants.b.Y)
                        : rec709LuminanceWeights);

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
        static Vector3Double XyToXyz(Point2Float xy) => new(xy.X / (double)xy.Y, 1.0, (1.0 - xy.X - xy.Y) / xy.Y);

        return Matrix3x3Double.FromColumns(XyToXyz(red), XyToXyz(green), XyToXyz(blue)).Inverse.Transform(white);
    }
}
