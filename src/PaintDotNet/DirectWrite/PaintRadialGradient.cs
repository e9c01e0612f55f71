/*
 * Sequential-layout view of a radial gradient paint record: extend mode, stop count, then two
 * circles. The field order keeps each circle's center and radius together. The stop count is
 * checked-cast to int, and the extend mode is cast from its uint without a range check.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintRadialGradient
    {
        private readonly uint extendMode;
        private readonly uint gradientStopCount;
        private readonly float x0;
        private readonly float y0;
        private readonly float radius0;
        private readonly float x1;
        private readonly float y1;
        private readonly float radius1;

        public ExtendMode ExtendMode => (ExtendMode)extendMode;

        public int GradientStopCount => checked((int)gradientStopCount);

        public Point2Float StartCenter => new Point2Float(x0, y0);

        public float StartRadius => radius0;

        public Point2Float EndCenter => new Point2Float(x1, y1);

        public float EndRadius => radius1;
    }
}
