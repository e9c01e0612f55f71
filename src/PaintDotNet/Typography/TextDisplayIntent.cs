/*
 * Marks text as intended for user interface display or for other uses.
 */
namespace PaintDotNet.Typography
{
    public enum TextDisplayIntent
    {
        UI,
        Other
    }
}
