/*
 * Chooses software, hardware or default rendering for a render target.
 */
namespace PaintDotNet.Direct2D1
{
    public enum RenderTargetType
        : int
    {
        Default = 0,
        Software = 1,
        Hardware = 2,
    }
}
