using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies options to apply to a layer.
    /// </summary>
    public enum LayerOptions
    {
        /// <summary>
        /// No options are specified.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Layer contents have text that should be rendered with ClearType.
        /// </summary>
        InitializeForClearType = 0x00000001,
    }
}
