/*
 * Sequential-layout view of a linear gradient paint record. It holds the extend mode and stop
 * count, then three points built from the x and y pairs in order. The extend mode is cast from its
 * stored uint without a range check. The stop count uses a checked cast that throws above
 * int.MaxValue.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintLinearGradient
    {
        private readonly uint extendMode;
        private readonly uint gradientStopCount;
        private readonly float x0;
        private readonly float y0;
        private readonly float x1;
        private readonly float y1;
        private readonly float x2;
        private readonly float y2;

        public ExtendMode ExtendMode => (ExtendMode)extendMode;

        public int GradientStopCount => checked((int)gradientStopCount);

        public Point2Float Start => new Point2Float(x0, y0);

        public Point2Float End => new Point2Float(x1, y1);

        public Point2Float Rotation => new Point2Float(x2, y2);
    }
}
