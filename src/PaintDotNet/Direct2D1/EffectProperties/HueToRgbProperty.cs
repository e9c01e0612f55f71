/*
 * Chooses whether the hue-to-RGB effect reads input as HSV or HSL, with implicit values 0 and 1.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum HueToRgbInputColorSpace
{
    HueSaturationValue,
    HueSaturationLightness,
}

public enum HueToRgbProperty
{
    InputColorSpace = 0,
}
