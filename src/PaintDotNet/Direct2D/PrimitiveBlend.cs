using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Describes how subsequent primitives will blend with primitives already in place in the render target.
    /// </summary>
    public enum PrimitiveBlend
    {
        /// <summary>
        /// Standard alpha blending; ensures that the new primitive is blended with the existing
        /// destination content according to the new primitives alpha channel.
        /// </summary>
        SourceOver = 0,

        /// <summary>
        /// The color and alpha of the new primitive replace the destination content.
        /// </summary>
        Copy = 1,

        /// <summary>
        /// Performs a per-channel minimum operation on the preexisting pixels.
        /// </summary>
        Min = 2,

        /// <summary>
        /// Performs a per-channel add operation, saturating at 1.0.
        /// </summary>
        Add = 3,
    }
}
