using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes whether the render target should force hardware or software rendering, or if this
    /// should be determined by the system.
    /// </summary>
    public enum RenderTargetType
    {
        /// <summary>
        /// Indicates that Direct2D may use hardware or software rendering.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Indicates that Direct2D must only use software rendering.
        /// </summary>
        Software = 1,

        /// <summary>
        /// Indicates that Direct2D must only use hardware rendering.
        /// </summary>
        Hardware = 2,
    }
}
