using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Gradient;

/// <summary>
/// The shape of each <see cref="GradientType"/>. Positions are measured in units of the distance
/// from the start point to the end point; a zero-length gradient is 0 everywhere.
/// </summary>
internal static class GradientShapes
{
    public static GradientShape Create(GradientType type, Point2Float startPoint, Point2Float endPoint)
    {
        return type switch
        {
            GradientType.Linear => new Linear(startPoint, endPoint),
            GradientType.LinearReflected => new LinearReflected(startPoint, endPoint),
            GradientType.Diamond => new Diamond(startPoint, endPoint),
            GradientType.Radial => new Radial(startPoint, endPoint),
            GradientType.Conical => new Conical(startPoint, endPoint),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(type, nameof(type))
        };
    }

    /// <summary>
    /// The point's offset from the start, along (u) and across (v) the start-to-end direction, in
    /// units of the gradient's length.
    /// </summary>
    internal abstract class AxisShape(Point2Float startPoint, Point2Float endPoint)
        : GradientShape(startPoint, endPoint)
    {
        protected bool GetAxes(float x, float y, out float u, out float v)
        {
            float dx = this.endPointX - this.startPointX;
            float dy = this.endPointY - this.startPointY;
            float lengthSquared = (dx * dx) + (dy * dy);
            if (lengthSquared == 0)
            {
                u = 0;
                v = 0;
                return false;
            }

            float px = x - this.startPointX;
            float py = y - this.startPointY;
            u = ((px * dx) + (py * dy)) / lengthSquared;
            v = ((py * dx) - (px * dy)) / lengthSquared;
            return true;
        }
    }

    internal sealed class Linear(Point2Float startPoint, Point2Float endPoint)
        : AxisShape(startPoint, endPoint)
    {
        public override float ComputeLerp(float x, float y)
        {
            GetAxes(x, y, out float u, out _);
            return u;
        }
    }

    /// <summary>
    /// Linear, mirrored about the line through the start point.
    /// </summary>
    internal sealed class LinearReflected(Point2Float startPoint, Point2Float endPoint)
        : AxisShape(startPoint, endPoint)
    {
        public override float ComputeLerp(float x, float y)
        {
            GetAxes(x, y, out float u, out _);
            return MathF.Abs(u);
        }
    }

    /// <summary>
    /// A square centered on the start point with a corner at the end point.
    /// </summary>
    internal sealed class Diamond(Point2Float startPoint, Point2Float endPoint)
        : AxisShape(startPoint, endPoint)
    {
        public override float ComputeLerp(float x, float y)
        {
            GetAxes(x, y, out float u, out float v);
            return MathF.Abs(u) + MathF.Abs(v);
        }
    }

    /// <summary>
    /// Circles around the start point; the end point lies on the circle of position 1.
    /// </summary>
    internal sealed class Radial(Point2Float startPoint, Point2Float endPoint)
        : AxisShape(startPoint, endPoint)
    {
        public override float ComputeLerp(float x, float y)
        {
            GetAxes(x, y, out float u, out float v);
            return MathF.Sqrt((u * u) + (v * v));
        }
    }

    /// <summary>
    /// The angle around the start point, from the end point's direction (0) once round (1 at
    /// half a turn, back to 0 at a full turn).
    /// </summary>
    internal sealed class Conical(Point2Float startPoint, Point2Float endPoint)
        : AxisShape(startPoint, endPoint)
    {
        public override float ComputeLerp(float x, float y)
        {
            if (!GetAxes(x, y, out float u, out float v))
            {
                return 0;
            }

            return MathF.Abs(MathF.Atan2(v, u)) / MathF.PI;
        }
    }
}
