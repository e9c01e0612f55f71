using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies the priority that Direct2D should give to rendering compared to other operations
    /// on the GPU.
    /// </summary>
    public enum RenderingPriority
    {
        /// <summary>
        /// Render with normal priority.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Render with low priority in order to allow other operations to proceed.
        /// </summary>
        Low = 1,
    }
}
