/*
 * Answer to an activation request: Activate (0), which is also the default value, or NoActivate
 * (1).
 */
namespace PaintDotNet.Input
{
    internal enum PointerActivateResult
    {
        Activate = 0,
        NoActivate = 1,
    }
}
