/*
 * Declares the raw-image development controls (exposure, contrast, white balance, tone curve,
 * rotation and more) for a decoded frame. The attribute maps it to WIC's IWICDevelopRaw. Because
 * it extends IBitmapFrameDecode, pixels can be read like any other decoded frame once these
 * settings are applied.
 */
using System.Collections.Generic;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using IPropertyBag2 = PaintDotNet.ComponentModel.IPropertyBag2;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICDevelopRaw>]
public interface IDevelopRaw
    : IBitmapFrameDecode
{
    double Contrast { get; set; }

    double ExposureCompensation { get; set; }

    double Gamma { get; set; }

    KelvinRangeInfo KelvinRangeInfo { get; }

    NamedWhitePoint NamedWhitePoint { get; set; }

    double NoiseReduction { get; set; }

    RawRenderMode RenderMode { get; set; }

    RawCapabilitiesInfo RawCapabilitiesInfo { get; }

    double Rotation { get; set; }

    double Saturation { get; set; }

    double Sharpness { get; set; }

    double Tint { get; set; }

    /// <summary>
    /// Points are passed as a read-only list, so a caller builds the whole curve and assigns it at
    /// once.
    /// </summary>
    IReadOnlyList<RawToneCurvePoint> ToneCurve { get; set; }

    /// <summary>
    /// White balance can be set three ways: by this Kelvin value, by WhitePointRgb, or by
    /// NamedWhitePoint.
    /// </summary>
    int WhitePointKelvin { get; set; }

    WhitePointRgb WhitePointRgb { get; set; }

    void LoadParameterSet(RawParameterSet parameterSet);

    /// <summary>
    /// Hands back the settings in effect as a property bag.
    /// </summary>
    IPropertyBag2 GetCurrentParameterSet();

    void SetDestinationColorContext(IColorContext colorContext);

    void SetNotificationCallback(IDevelopRawNotificationCallback callback);
}
