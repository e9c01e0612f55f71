/*
 * Base for gradient geometry. It keeps the start and end points as four floats for subclasses,
 * which map an image coordinate to the raw lerp that a repeater then bounds.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Gradient;

internal abstract class GradientShape
{
    protected readonly float startPointX;
    protected readonly float startPointY;
    protected readonly float endPointX;
    protected readonly float endPointY;

    public GradientShape(Point2Float startPoint, Point2Float endPoint)
    {
        this.startPointX = startPoint.X;
        this.startPointY = startPoint.Y;
        this.endPointX = endPoint.X;
        this.endPointY = endPoint.Y;
    }

    public abstract float ComputeLerp(float x, float y);
}
