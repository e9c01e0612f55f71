/*
 * Defers single System.Drawing Graphics calls that change the world transform or the clip. Each
 * readonly struct captures a Graphics and the call's arguments through its primary constructor,
 * and makes that one call, with those arguments, when IAction.Invoke runs. Building a struct
 * changes nothing; the Graphics state changes only at Invoke, so the order of Invoke calls decides
 * how the transform and clip updates combine.
 */
using PaintDotNet.Functional;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

#nullable enable

namespace PaintDotNet.Drawing
{
    internal static partial class SafeGraphicsExtensions
    {
        /// <summary>
        /// With no order argument, GDI+ prepends the rotation. For example, after
        /// TranslateTransform(10, 0), rotating by 90 degrees maps point (1, 0) to (0, 1) and then
        /// to (10, 1).
        /// </summary>
        readonly struct RotateTransform1Action(Graphics graphics, float angle) : IAction
        {
            /// <summary>
            /// Asks the JIT to inline this forwarding call; behavior is the same whether or not it
            /// does.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.RotateTransform(angle);
        }

        readonly struct RotateTransform2Action(Graphics graphics, float angle, MatrixOrder order) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.RotateTransform(angle, order);
        }

        readonly struct ScaleTransform1Action(Graphics graphics, float sx, float sy) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ScaleTransform(sx, sy);
        }

        /// <summary>
        /// MatrixOrder.Append applies the scale after the existing transform, so it also scales any
        /// translation already present. With a prior translation of (10, 0), appending a scale of
        /// (2, 2) moves the origin to (20, 0).
        /// </summary>
        readonly struct ScaleTransform2Action(Graphics graphics, float sx, float sy, MatrixOrder order) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.ScaleTransform(sx, sy, order);
        }

        /// <summary>
        /// Replaces this Graphics' clip with the clip of g, so g must not be disposed before Invoke
        /// runs.
        /// </summary>
        readonly struct SetClip1Action(Graphics graphics, Graphics g) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(g);
        }

        /// <summary>
        /// The CombineMode merges g's clip with the current one; Intersect keeps only the overlap.
        /// </summary>
        readonly struct SetClip2Action(Graphics graphics, Graphics g, CombineMode combineMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(g, combineMode);
        }

        /// <summary>
        /// The Rectangle and RectangleF variants have the same body, but the field type picks the
        /// integer or the floating-point SetClip overload.
        /// </summary>
        readonly struct SetClip3Action(Graphics graphics, Rectangle rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(rect);
        }

        readonly struct SetClip4Action(Graphics graphics, Rectangle rect, CombineMode combineMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(rect, combineMode);
        }

        readonly struct SetClip5Action(Graphics graphics, RectangleF rect) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(rect);
        }

        readonly struct SetClip6Action(Graphics graphics, RectangleF rect, CombineMode combineMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(rect, combineMode);
        }

        readonly struct SetClip7Action(Graphics graphics, GraphicsPath path) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(path);
        }

        readonly struct SetClip8Action(Graphics graphics, GraphicsPath path, CombineMode combineMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(path, combineMode);
        }

        /// <summary>
        /// Region is a class, so the struct holds a reference, and any change to the Region before
        /// Invoke affects the clip that gets set.
        /// </summary>
        readonly struct SetClip9Action(Graphics graphics, Region region, CombineMode combineMode) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.SetClip(region, combineMode);
        }

        readonly struct TranslateClip1Action(Graphics graphics, float dx, float dy) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.TranslateClip(dx, dy);
        }

        /// <summary>
        /// Because dx and dy are int, this binds to the integer TranslateClip; changing the field
        /// types would silently pick the float overload.
        /// </summary>
        readonly struct TranslateClip2Action(Graphics graphics, int dx, int dy) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.TranslateClip(dx, dy);
        }

        readonly struct TranslateTransform1Action(Graphics graphics, float dx, float dy) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.TranslateTransform(dx, dy);
        }

        readonly struct TranslateTransform2Action(Graphics graphics, float dx, float dy, MatrixOrder order) : IAction
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Invoke() => graphics.TranslateTransform(dx, dy, order);
        }
    }
}
