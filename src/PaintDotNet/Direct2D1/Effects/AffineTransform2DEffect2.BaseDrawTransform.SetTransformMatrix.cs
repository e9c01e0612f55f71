using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal abstract partial class BaseDrawTransform
    {
        /// <summary>
        /// The setter of <see cref="TransformMatrix"/>, which the effect's Impl assigns before each render. The
        /// shaders map output positions back to input positions, so the inverse is kept with it; as with
        /// <see cref="BorderMode"/>, the pixel shader is rebuilt only when the value changes.
        /// </summary>
        private void SetTransformMatrix(Matrix3x2Double value)
        {
            if (value != this.transformMatrix)
            {
                this.transformMatrix = value;
                this.invTransformMatrix = value.Inverse;
                UpdatePixelShader();
            }
        }
    }
}
