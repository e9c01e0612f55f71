/*
 * Turns input path smoothing on or off.
 */
namespace PaintDotNet;

internal enum InputPathSmoothing
{
    Disabled,
    Enabled
}
