namespace PaintDotNet.Brushes
{
    /// <summary>
    /// A brush input point with the width of one screen pixel in canvas units (the hair width) at
    /// the zoom it was drawn at; the stroke's debouncing measures distances in it.
    /// </summary>
    internal struct UIBrushInputPoint
    {
        public BrushInputPoint Point { get; set; }

        public double HairWidth { get; set; }

        public UIBrushInputPoint(BrushInputPoint point, double hairWidth)
        {
            this.Point = point;
            this.HairWidth = hairWidth;
        }
    }
}
