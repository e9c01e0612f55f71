/*
 * Maps each scale handle of a transform box to geometry: its unit position within the box, which
 * box edges it moves, and the handle on the far side. A private switch gives each handle a
 * direction of -1, 0 or 1 per axis, which the unit offset rescales to the 0..1 range. The
 * switch-based mappings treat a ScaleEdge handle like its plain counterpart, except that the
 * opposite of an edge handle is again an edge handle, and they throw on any other value.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Controls;

internal static class TransformHandleTypeExtensions
{
    /// <summary>
    /// Maps each axis direction -1, 0, 1 to 0, 0.5, 1, so north and west sit at 0. For example,
    /// ScaleNE has direction (1, -1), which gives (1, 0), the top-right corner.
    /// </summary>
    public static Point2Double GetScaleHandleUnitOffset(this TransformHandleType scaleHandleType)
    {
        Vector2Double dirs = GetScaleHandleDirectionVector(scaleHandleType);
        return new Point2Double((1 + dirs.X) / 2, (1 + dirs.Y) / 2);
    }

    /// <summary>
    /// Ignores the handle and returns the box centre (0.5, 0.5) for every value, including values
    /// the other methods reject.
    /// </summary>
    public static Point2Double GetUniformScalingUnitOffset(this TransformHandleType scaleHandleType)
    {
        return new Point2Double(
              0.5,
              0.5);
    }

    /// <summary>
    /// X is -1 for west and +1 for east, Y is -1 for north and +1 for south, and an axis the handle
    /// doesn't touch is 0.
    /// </summary>
    private static Vector2Double GetScaleHandleDirectionVector(TransformHandleType scaleHandleType)
    {
        switch (scaleHandleType)
        {
            case TransformHandleType.ScaleEdgeW:
            case TransformHandleType.ScaleW:
                return new Vector2Double(-1.0, 0.0);

            case TransformHandleType.ScaleEdgeN:
            case TransformHandleType.ScaleN:
                return new Vector2Double(0.0, -1.0);

            case TransformHandleType.ScaleEdgeE:
            case TransformHandleType.ScaleE:
                return new Vector2Double(1.0, 0.0);

            case TransformHandleType.ScaleEdgeS:
            case TransformHandleType.ScaleS:
                return new Vector2Double(0.0, 1.0);

            case TransformHandleType.ScaleNW:
                return new Vector2Double(-1.0, -1.0);

            case TransformHandleType.ScaleNE:
                return new Vector2Double(1.0, -1.0);

            case TransformHandleType.ScaleSW:
                return new Vector2Double(-1.0, 1.0);

            case TransformHandleType.ScaleSE:
                return new Vector2Double(1.0, 1.0);

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(scaleHandleType, nameof(scaleHandleType));
        }
    }

    /// <summary>
    /// Each field is 1 when the handle moves that edge and 0 when the edge stays put, so side
    /// handles set one field and corners set two. For example, ScaleSW gives (1, 0, 0, 1): the left
    /// and bottom edges move.
    /// </summary>
    public static (int left, int top, int right, int bottom) GetEdgeScalers(this TransformHandleType scaleHandleType)
    {
        switch (scaleHandleType)
        {
            case TransformHandleType.ScaleW:
            case TransformHandleType.ScaleEdgeW:
                return (1, 0, 0, 0);

            case TransformHandleType.ScaleN:
            case TransformHandleType.ScaleEdgeN:
                return (0, 1, 0, 0);

            case TransformHandleType.ScaleEdgeE:
            case TransformHandleType.ScaleE:
                return (0, 0, 1, 0);

            case TransformHandleType.ScaleEdgeS:
            case TransformHandleType.ScaleS:
                return (0, 0, 0, 1);

            case TransformHandleType.ScaleNW:
                return (1, 1, 0, 0);

            case TransformHandleType.ScaleNE:
                return (0, 1, 1, 0);

            case TransformHandleType.ScaleSW:
                return (1, 0, 0, 1);

            case TransformHandleType.ScaleSE:
                return (0, 0, 1, 1);

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(scaleHandleType, nameof(scaleHandleType));
        }
    }

    /// <summary>
    /// Mirrors the handle through the box centre, so corners swap diagonally and sides swap across.
    /// Applying it twice returns the input.
    /// </summary>
    public static TransformHandleType GetOppositeScaleHandle(this TransformHandleType scaleHandleType)
    {
        switch (scaleHandleType)
        {
            case TransformHandleType.ScaleE:
                return TransformHandleType.ScaleW;

            case TransformHandleType.ScaleEdgeE:
                return TransformHandleType.ScaleEdgeW;

            case TransformHandleType.ScaleEdgeN:
                return TransformHandleType.ScaleEdgeS;

            case TransformHandleType.ScaleEdgeS:
                return TransformHandleType.ScaleEdgeN;

            case TransformHandleType.ScaleEdgeW:
                return TransformHandleType.ScaleEdgeE;

            case TransformHandleType.ScaleN:
                return TransformHandleType.ScaleS;

            case TransformHandleType.ScaleNE:
                return TransformHandleType.ScaleSW;

            case TransformHandleType.ScaleNW:
                return TransformHandleType.ScaleSE;

            case TransformHandleType.ScaleS:
                return TransformHandleType.ScaleN;

            case TransformHandleType.ScaleSE:
                return TransformHandleType.ScaleNW;

            case TransformHandleType.ScaleSW:
                return TransformHandleType.ScaleNE;

            case TransformHandleType.ScaleW:
                return TransformHandleType.ScaleE;

            default:
                throw ExceptionUtil.InvalidEnumArgumentException(scaleHandleType, nameof(scaleHandleType));
        }
    }
}
