/*
 * Broad style families, with Classic at 0 as the default value.
 */
namespace PaintDotNet.VisualStyling
{
    // EnumBoss auto-generated code
    internal enum VisualStyleCategory
        : int
    {
        Classic = 0,
        Aero = 1,
        Other = 2,
    }
}
