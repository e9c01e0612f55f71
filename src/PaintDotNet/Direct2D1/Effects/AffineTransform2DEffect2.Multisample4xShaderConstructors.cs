/*
 * Builds the constant blocks for the four-sample affine-transform shaders from what a draw
 * transform has at hand: the input rectangle, plus either the inverse matrix or the inverse scale.
 * Each constructor wraps the rectangle in hard- or soft-border constants and the matrix or scale
 * in transform constants. It derives the per-tap offsets from the shared unit offset
 * Msaa4xUnitOffset. The linear-multisample shaders chain to their declared constructors, while the
 * plain multisample shaders assign their fields directly, and both paths compute the same three
 * values.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

// The constructors the draw transforms call (input rectangle plus the inverse transform), for
// the four-sample shaders whose declared constructors take the constants themselves. The four
// sample offsets are given per output pixel, so they go through the inverse transform into
// input space, as the scale-only shaders multiply them by the inverse scale.
internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class LinearMultisample4xDrawTransform
    {
        internal readonly partial struct MatrixHardBorderShader
        {
            /// <summary>
            /// The rectangle, the matrix and the offset derived from that same matrix are passed in
            /// that order, border first, to the declared constructor.
            /// </summary>
            public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
                : this(
                    new HardBorderConstants(inputRect),
                    new MatrixConstants(invTransformMatrix),
                    new Multisample4xConstants(invTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset)))
            {
            }
        }

        internal readonly partial struct MatrixSoftBorderShader
        {
            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
                : this(
                    new SoftBorderConstants(inputRect),
                    new MatrixConstants(invTransformMatrix),
                    new Multisample4xConstants(invTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset)))
            {
            }
        }

        internal readonly partial struct ScaleOnlySoftBorderShader
        {
            /// <summary>
            /// Here the offset is scaled per axis rather than transformed: with an inverse scale of
            /// (0.5, 2), a unit offset (a, b) becomes (0.5a, 2b). The scale constants also come
            /// before the border constants, which is the order this chained call passes them in.
            /// </summary>
            public ScaleOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invScale)
                : this(
                    new ScaleOnlyConstants(invScale),
                    new SoftBorderConstants(inputRect),
                    new Multisample4xConstants(Msaa4xUnitOffset * invScale))
            {
            }
        }
    }

    internal sealed partial class Multisample4xDrawTransform
    {
        internal readonly partial struct MatrixHardBorderShader
        {
            /// <summary>
            /// Fills the same three fields with the same values as the linear variant's
            /// constructor, assigned one at a time instead of through a chained call.
            /// </summary>
            public MatrixHardBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                this.borderConstants = new HardBorderConstants(inputRect);
                this.transformConstants = new MatrixConstants(invTransformMatrix);
                this.multisample4xConstants = new Multisample4xConstants(invTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset));
            }
        }

        internal readonly partial struct MatrixSoftBorderShader
        {
            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                this.borderConstants = new SoftBorderConstants(inputRect);
                this.transformConstants = new MatrixConstants(invTransformMatrix);
                this.multisample4xConstants = new Multisample4xConstants(invTransformMatrix.Transform((Vector2Double)Msaa4xUnitOffset));
            }
        }
    }
}
