using PaintDotNet.Imaging;

namespace PaintDotNet.UI
{
    /// <summary>
    /// Defines what to do when sampling outside the bounds of the source
    /// bitmap.
    /// </summary>
    public enum BorderMode
    {
        /// <summary>
        /// Order is significant: Soft has the underlying value 0 and is the default.
        /// </summary>
        Soft,
        Hard
    }
}
