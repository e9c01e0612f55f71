using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's convolve matrix effect: convolves its input with a kernel of up to any size.
/// </summary>
public sealed class ConvolveMatrixEffect
    : DeviceEffect<ConvolveMatrixEffect.Props>
{
    public ConvolveMatrixEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.ConvolveMatrix;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Vector2Float> KernelUnitLength => CreateVector2FloatPropertyAccessor(0);

        public EffectPropertyAccessor<ConvolveMatrixScaleMode> ScaleMode => CreateEnumPropertyAccessor<ConvolveMatrixScaleMode>(1);

        public EffectPropertyAccessor<int> KernelSizeX => CreateInt32AsUInt32PropertyAccessor(2);

        public EffectPropertyAccessor<int> KernelSizeY => CreateInt32AsUInt32PropertyAccessor(3);

        /// <summary>
        /// The kernel's values row by row (KernelSizeX per row).
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<float>> KernelMatrix => CreateReadOnlyListAsBlobPropertyAccessor<float>(4);

        public EffectPropertyAccessor<float> Divisor => CreateFloatPropertyAccessor(5);

        public EffectPropertyAccessor<float> Bias => CreateFloatPropertyAccessor(6);

        public EffectPropertyAccessor<Vector2Float> KernelOffset => CreateVector2FloatPropertyAccessor(7);

        public EffectPropertyAccessor<bool> PreserveAlpha => CreateBooleanPropertyAccessor(8);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(9);

        public EffectPropertyAccessor<bool> ClampOutput => CreateBooleanPropertyAccessor(10);

        /// <summary>
        /// Sets the kernel and its size together from a [row, column] array: the first dimension
        /// is the height (KernelSizeY), the second the width (KernelSizeX).
        /// </summary>
        public void SetKernelMatrixAndSize(float[,] kernel)
        {
            int rows = kernel.GetLength(0);
            int columns = kernel.GetLength(1);
            float[] kernelArray = new float[rows * columns];
            for (int y = 0; y < rows; ++y)
            {
                for (int x = 0; x < columns; ++x)
                {
                    kernelArray[(y * columns) + x] = kernel[y, x];
                }
            }

            KernelMatrix.SetValue(kernelArray);
            KernelSizeY.SetValue(rows);
            KernelSizeX.SetValue(columns);
        }
    }
}
