using System.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides extension methods for the <see cref="DeviceColorSpace"/> enumeration.
/// </summary>
public static class DeviceColorSpaceExtensions
{
    /// <summary>
    /// Converts from a <see cref="DeviceColorSpace"/> to a <see cref="DxgiColorSpace"/>.
    /// </summary>
    /// <param name="colorSpace">The device color space to convert from.</param>
    /// <returns>The <see cref="DxgiColorSpace"/> that corresponds to <paramref name="colorSpace"/>.</returns>
    public static DxgiColorSpace ToDxgiColorSpace(this DeviceColorSpace colorSpace)
    {
        // Custom maps straight across; ScRgb is linear (gamma 1.0) and Srgb is gamma 2.2, both
        // with Rec. 709 primaries.
        return colorSpace switch
        {
            DeviceColorSpace.Custom => DxgiColorSpace.Custom,
            DeviceColorSpace.ScRgb => DxgiColorSpace.RgbFullGamma10NoneP709,
            DeviceColorSpace.Srgb => DxgiColorSpace.RgbFullGamma22NoneP709,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Unlike ToDxgiColorSpace, Custom is not accepted here and throws.
    /// </summary>
    internal static T Select<T>(
        this DeviceColorSpace colorSpace,
        T srgbValue,
        T scRgbValue)
    {
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => srgbValue,
            DeviceColorSpace.ScRgb => scRgbValue,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Only the factory for the matching space is invoked, so the other value is never built.
    /// </summary>
    internal static T Select<T>(
        this DeviceColorSpace colorSpace,
        Func<T> srgbValueFactory,
        Func<T> scRgbValueFactory)
    {
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => srgbValueFactory(),
            DeviceColorSpace.ScRgb => scRgbValueFactory(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Each branch converts implicitly to ColorRgba128Float, so the color is neither converted nor
    /// linearized.
    /// </summary>
    internal static ColorRgba128Float Select(
        this DeviceColorSpace colorSpace,
        SrgbColorA srgbColor,
        LinearColorA scRgbColor)
    {
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => srgbColor,
            DeviceColorSpace.ScRgb => scRgbColor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Gets a color according to the device's <see cref="DeviceColorSpace"/>, given an input sRGB color.
    /// </summary>
    /// <param name="colorSpace">The color space to get a color for.</param>
    /// <param name="srgbColor">The straight alpha sRGB color to feed in.</param>
    /// <returns>
    /// The resulting color.
    /// </returns>
    /// <remarks>
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.Srgb"/>, then <paramref name="srgbColor"/> will be returned.
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.ScRgb"/>, then <paramref name="srgbColor"/> will be linearized and returned.
    /// </remarks>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="colorSpace"/> does not specify a valid value of <see cref="DeviceColorSpace"/>.</exception>
    public static ColorRgba128Float GetColor(
        this DeviceColorSpace colorSpace,
        SrgbColorA srgbColor)
    {
        // Srgb passes the color through unchanged; only ScRgb linearizes it, and Custom throws.
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => srgbColor,
            DeviceColorSpace.ScRgb => srgbColor.ToLinear(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Gets a color according to the device's <see cref="DeviceColorSpace"/>, given an input sRGB color.
    /// </summary>
    /// <param name="colorSpace">The color space to get a color for.</param>
    /// <param name="srgbColor">The sRGB color to feed in.</param>
    /// <returns>
    /// The resulting color.
    /// </returns>
    /// <remarks>
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.Srgb"/>, then <paramref name="srgbColor"/> will be returned.
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.ScRgb"/>, then <paramref name="srgbColor"/> will be linearized and returned.
    /// </remarks>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="colorSpace"/> does not specify a valid value of <see cref="DeviceColorSpace"/>.</exception>
    public static ColorRgb96Float GetColor(
        this DeviceColorSpace colorSpace,
        SrgbColor srgbColor)
    {
        // Same rule as the alpha overload, without an alpha channel.
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => srgbColor,
            DeviceColorSpace.ScRgb => srgbColor.ToLinear(),
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Gets a color according to the device's <see cref="DeviceColorSpace"/>, given an input linear scRGB color.
    /// </summary>
    /// <param name="colorSpace">The color space to get a color for.</param>
    /// <param name="scRgbColor">The straight alpha linear scRGB color to feed in.</param>
    /// <returns>
    /// The resulting color.
    /// </returns>
    /// <remarks>
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.Srgb"/>, then <paramref name="scRgbColor"/> will be converted to sRGB and returned.
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.ScRgb"/>, then <paramref name="scRgbColor"/> will be returned.
    /// </remarks>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="colorSpace"/> does not specify a valid value of <see cref="DeviceColorSpace"/>.</exception>
    public static ColorRgba128Float GetColor(
        this DeviceColorSpace colorSpace,
        LinearColorA scRgbColor)
    {
        // The reverse of GetColor(SrgbColorA): linear input is encoded to sRGB only for an Srgb
        // device.
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => scRgbColor.ToSrgb(),
            DeviceColorSpace.ScRgb => scRgbColor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }

    /// <summary>
    /// Gets a color according to the device's <see cref="DeviceColorSpace"/>, given an input linear scRGB color.
    /// </summary>
    /// <param name="colorSpace">The color space to get a color for.</param>
    /// <param name="scRgbColor">The linear scRGB color to feed in.</param>
    /// <returns>
    /// The resulting color.
    /// </returns>
    /// <remarks>
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.Srgb"/>, then <paramref name="scRgbColor"/> will be converted to sRGB and returned.
    /// If <paramref name="colorSpace"/> is <see cref="DeviceColorSpace.ScRgb"/>, then <paramref name="scRgbColor"/> will be returned.
    /// </remarks>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="colorSpace"/> does not specify a valid value of <see cref="DeviceColorSpace"/>.</exception>
    public static ColorRgb96Float GetColor(
        this DeviceColorSpace colorSpace,
        LinearColor scRgbColor)
    {
        // Same rule as the alpha overload, without an alpha channel.
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => scRgbColor.ToSrgb(),
            DeviceColorSpace.ScRgb => scRgbColor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException<DeviceColorSpace>(colorSpace)
        };
    }
}
