/*
 * Behaviours for a colour picker click and the tool it switches to.
 */
namespace PaintDotNet;

internal enum ColorPickerClickBehavior
{
    NoToolSwitch,
    SwitchToLastTool,
    SwitchToPencilTool
}
