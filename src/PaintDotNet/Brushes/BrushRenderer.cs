namespace PaintDotNet.Brushes
{
    /// <summary>
    /// Draws the strokes of a brush at one size (the diameter, in pixels, at a scale of 1).
    /// </summary>
    internal abstract class BrushRenderer
    {
        protected BrushRenderer(double size)
        {
            this.Size = size;
        }

        public double Size { get; private set; }
    }
}
