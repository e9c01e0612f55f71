using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Specifies whether it should ignore the world transform when stroking a geometry.
    /// </summary>
    public enum StrokeTransformType
    {
        /// <summary>
        /// Transform stroke normally.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Do not apply the world transform when stroking the geometry. This causes the shape of
        /// the stroke to appear the same, regardless of the world transform
        /// </summary>
        Fixed = 1,

        /// <summary>
        /// Do not apply the world transform when stroking the geometry, and ensure that each line
        /// is a minimum of a single pixel wide. This causes the stroke to appear affected by the
        /// transform, but always be at least one pixel wide.
        /// </summary>
        Hairline = 2,
    }
}
