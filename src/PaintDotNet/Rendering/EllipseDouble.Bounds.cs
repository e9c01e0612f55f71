namespace PaintDotNet.Rendering
{
    partial struct EllipseDouble
    {
        /// <summary>
        /// The ellipse inscribed in the rectangle: centred in it, with half its width and height as
        /// radii (a 10 by 6 box gives radii of 5 and 3).
        /// </summary>
        public EllipseDouble(RectDouble bounds)
            : this(bounds.Center, bounds.Width / 2, bounds.Height / 2)
        {
        }
    }
}
