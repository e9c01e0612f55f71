using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Base class for fill brushes.
    /// </summary>
    internal abstract class FillBrush : BitmapSourceResource<ColorBgra32>
    {
        /// <summary>
        /// Subclasses produce ColorBgra32 sources through OnCreateSource.
        /// </summary>
        protected FillBrush()
            : base()
        {
        }
    }
}
