using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class ColorMatrixBitmapTransform<TPixelIn, TPixelOut>
    {
        private CopyPixelsBufferingSource<TPixelIn> source;
        private readonly Matrix4x4Float matrix;

        // The matrix rows, one vector each.
        private readonly Vector128<float> matrixM1;
        private readonly Vector128<float> matrixM2;
        private readonly Vector128<float> matrixM3;
        private readonly Vector128<float> matrixM4;

        IBitmapSource IBitmapSourceTransform.Source => this.Source;
    }

    internal sealed partial class ColorMatrixBitmapTransform
    {
        private IBitmapSource<ColorRgba128Float> source;

        // The matrix rows, one vector each.
        private readonly Vector128<float> matrixM_1;
        private readonly Vector128<float> matrixM_2;
        private readonly Vector128<float> matrixM_3;
        private readonly Vector128<float> matrixM_4;

        /// <summary>
        /// A colour matrix transform of a four-float source: each pixel (x, y, z, w) becomes
        /// x*row1 + y*row2 + z*row3 + row4 with row4's last entry scaled by w (the offset row),
        /// in the source's own pixel type.
        /// </summary>
        public static IBitmapSource<TPixel> Create<TPixel>(IBitmapSource<TPixel> source, Matrix4x4Float matrix)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new ColorMatrixBitmapTransform<TPixel, TPixel>(source, in matrix);
        }

        public ColorMatrixBitmapTransform(IBitmapSource<ColorRgba128Float> source, in Matrix4x4Float matrix)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
            this.matrixM_1 = Vector128.Create(matrix.M11, matrix.M12, matrix.M13, matrix.M14);
            this.matrixM_2 = Vector128.Create(matrix.M21, matrix.M22, matrix.M23, matrix.M24);
            this.matrixM_3 = Vector128.Create(matrix.M31, matrix.M32, matrix.M33, matrix.M34);
            this.matrixM_4 = Vector128.Create(matrix.M41, matrix.M42, matrix.M43, matrix.M44);
        }
    }
}
