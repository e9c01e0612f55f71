/*
 * Wraps the effect identified by EffectIDs.ConvolveMatrix. Its kernel, scaling, offset, alpha and
 * border settings are exposed as typed accessors at property indices 0 to 10.
 * SetKernelMatrixAndSize flattens a two-dimensional kernel into the float list at index 4 and
 * writes the matching width and height, so the matrix and its sizes are set together in one call.
 */
using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class ConvolveMatrixEffect
        : Direct2DEffect<ConvolveMatrixEffect.Props>
    {
        public ConvolveMatrixEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.ConvolveMatrix;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<Vector2Float> KernelUnitLength => CreatePropertyAccessor(0, Vector2FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<ConvolveMatrixScaleMode> ScaleMode => CreateEnumPropertyAccessor<ConvolveMatrixScaleMode>(1);

            /// <summary>
            /// Kernel sizes are int on the managed side, but they are stored through
            /// Int32AsUInt32PropertyConverter, as is KernelSizeY at index 3.
            /// </summary>
            public EffectPropertyAccessor<int> KernelSizeX => CreatePropertyAccessor(2, Int32AsUInt32PropertyConverter.Instance);

            public EffectPropertyAccessor<int> KernelSizeY => CreatePropertyAccessor(3, Int32AsUInt32PropertyConverter.Instance);

            /// <summary>
            /// The kernel is a flat list of floats stored as a blob property. Its length is
            /// expected to match KernelSizeX times KernelSizeY.
            /// </summary>
            public EffectPropertyAccessor<IReadOnlyList<float>> KernelMatrix => CreatePropertyAccessor(4, ReadOnlyListAsBlobPropertyConverter<float>.Instance);

            public EffectPropertyAccessor<float> Divisor => CreatePropertyAccessor(5, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<float> Bias => CreatePropertyAccessor(6, FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<Vector2Float> KernelOffset => CreatePropertyAccessor(7, Vector2FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<bool> PreserveAlpha => CreatePropertyAccessor(8, BooleanPropertyConverter.Instance);

            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(9);

            public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor(10, BooleanPropertyConverter.Instance);

            /// <summary>
            /// Rows are concatenated in order, so element [r][c] lands at r * width + c when every
            /// row has the same length. For [[1,2,3],[4,5,6]], the matrix becomes 1,2,3,4,5,6,
            /// KernelSizeY is 2 and KernelSizeX is 3. The width comes from the first row alone.
            /// </summary>
            public void SetKernelMatrixAndSize(IReadOnlyList<IReadOnlyList<float>> kernel2D)
            {
                float[] kernelArray = kernel2D.SelectMany(row => row).ToArrayEx();
                KernelMatrix.SetValue(kernelArray);
                KernelSizeY.SetValue(kernel2D.Count);
                KernelSizeX.SetValue(kernel2D[0]?.Count ?? 0);
            }
        }
    }
}
