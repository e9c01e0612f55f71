/*
 * Base for pixel blending operations that carry an opacity and can be recreated with another
 * opacity.
 */
namespace PaintDotNet.Rendering
{
    public abstract class CompositionOp : BinaryPixelOp
    {
        internal abstract byte Opacity { get; }
        public abstract CompositionOp CreateWithOpacity(int opacity);

        internal CompositionOp()
        {
        }
    }
}
