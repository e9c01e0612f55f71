using PaintDotNet.Rendering;

namespace PaintDotNet.Input
{
    /// <summary>
    /// One sample of a pointer: where it is on the screen, where it is in the coordinates of the
    /// element it is reported to (Position, which transforms rewrite), the buttons held down when it
    /// was taken (after the press or release it reports), and its pressure. Pressure
    /// holds a reported value only when <see cref="Flags"/> has
    /// <see cref="PointerPointFlags.Pressure"/>; otherwise it is <see cref="PointerPressure.Default"/>.
    /// </summary>
    internal record struct PointerPoint
    {
        public PointerPoint(Point2Double screenPosition, Point2Double position)
        {
            this.ScreenPosition = screenPosition;
            this.Position = position;
            this.Pressure = PointerPressure.Default;
            this.Flags = PointerPointFlags.None;
        }

        public PointerPoint(Point2Double screenPosition, Point2Double position, float pressure)
        {
            this.ScreenPosition = screenPosition;
            this.Position = position;
            this.Pressure = pressure;
            this.Flags = PointerPointFlags.Pressure;
        }

        public Point2Double ScreenPosition { get; set; }

        public Point2Double Position { get; set; }

        public PointerButtons Buttons { get; set; }

        public float Pressure { get; set; }

        public PointerPointFlags Flags { get; set; }

        public readonly bool HasPressure => (this.Flags & PointerPointFlags.Pressure) != 0;
    }
}
