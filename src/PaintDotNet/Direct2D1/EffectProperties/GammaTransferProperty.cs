/*
 * Indexes gamma-transfer properties four per channel in red, green, blue, alpha order, so channel
 * n's amplitude is 4n (blue, n=2, gives 8), with ClampOutput last at 16.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum GammaTransferProperty
{
    RedAmplitude = 0,

    RedExponent = 1,

    RedOffset = 2,

    RedDisable = 3,

    GreenAmplitude = 4,

    GreenExponent = 5,

    GreenOffset = 6,

    GreenDisable = 7,

    BlueAmplitude = 8,

    BlueExponent = 9,

    BlueOffset = 10,

    BlueDisable = 11,

    AlphaAmplitude = 12,

    AlphaExponent = 13,

    AlphaOffset = 14,

    AlphaDisable = 15,

    ClampOutput = 16,
}
