/*
 * Picks GDI text smoothing: draft, anti-aliased, or ClearType anti-aliased.
 */
namespace PaintDotNet.SystemLayer.GdiText
{
    public enum GdiTextQuality
        : int
    {
        Draft,
        AntiAliased,
        ClearTypeAntiAliased
    }
}
