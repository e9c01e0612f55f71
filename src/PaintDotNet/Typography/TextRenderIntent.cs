/*
 * Distinguishes rendering for UI from rendering for any other purpose.
 */
namespace PaintDotNet.Typography
{
    public enum TextRenderIntent
    {
        UI,
        Other
    }
}
