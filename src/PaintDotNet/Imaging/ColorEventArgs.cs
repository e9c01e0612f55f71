/*
 * Event arguments that carry one color value, which is set once in the constructor.
 */
namespace PaintDotNet.Imaging
{
    internal sealed class ColorEventArgs<TColor> : System.EventArgs
        where TColor : unmanaged, INaturalPixelInfo
    {
        public TColor Color
        {
            get;
            private set;
        }

        public ColorEventArgs(TColor color)
        {
            Color = color;
        }
    }
}
