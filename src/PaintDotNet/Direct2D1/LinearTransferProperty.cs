/*
 * Keys for linear transfer properties: an intercept, a slope and a disable flag for each channel,
 * plus output clamping. Their values run from 0 to 12 in declaration order.
 */
namespace PaintDotNet.Direct2D1;

public enum LinearTransferProperty
{
    RedYIntercept,
    RedSlope,
    RedDisable,
    GreenYIntercept,
    GreenSlope,
    GreenDisable,
    BlueYIntercept,
    BlueSlope,
    BlueDisable,
    AlphaYIntercept,
    AlphaSlope,
    AlphaDisable,
    ClampOutput,
}
