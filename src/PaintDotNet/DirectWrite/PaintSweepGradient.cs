/*
 * Sequential-layout view of a sweep gradient paint record: extend mode, stop count, a center
 * point, and start and end angles. The stop count is checked-cast to int.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintSweepGradient
    {
        private readonly uint extendMode;
        private readonly uint gradientStopCount;
        private readonly float centerX;
        private readonly float centerY;
        private readonly float startAngle;
        private readonly float endAngle;

        public ExtendMode ExtendMode => (ExtendMode)extendMode;

        public int GradientStopCount => checked((int)gradientStopCount);

        public Point2Float Center => new Point2Float(centerX, centerY);

        public float StartAngle => startAngle;

        public float EndAngle => endAngle;
    }
}
