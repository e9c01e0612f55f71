/*
 * Animation setting: off, follow the system default, or on.
 */
namespace PaintDotNet.Animation;

internal enum AnimationMode
{
    Disabled = 0,
    SystemDefault = 1,
    Enabled = 2
}
