using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Which development parameters of a raw image changed, as told to a notification callback; values equal the native WICRawChangeNotification masks.
/// </summary>
[Flags]
public enum RawChangeNotification
{
    None = 0,
    ExposureCompensation = 0x1,
    NamedWhitePoint = 0x2,
    KelvinWhitePoint = 0x4,
    RgbWhitePoint = 0x8,
    Contrast = 0x10,
    Gamma = 0x20,
    Sharpness = 0x40,
    Saturation = 0x80,
    Tint = 0x100,
    NoiseReduction = 0x200,
    DestinationColorContext = 0x400,
    ToneCurve = 0x800,
    Rotation = 0x1000,
    RenderMode = 0x2000,
}
