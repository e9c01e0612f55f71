/*
 * Chooses whether DC setup copies existing content or clears it.
 */
namespace PaintDotNet.Direct2D
{
    public enum DCInitializeMode
        : int
    {
        Copy = 0,
        Clear = 1,
    }
}
