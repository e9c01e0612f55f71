using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

// The fields and constructors of three shaders of Multisample16xDrawTransform, whose Execute and CreateEffect
// stand in AffineTransform2DEffect2.MultisampleTranslationOnlyShader.cs, .16.cs and .17.cs. The fragments that
// also held these members (.14.cs, .Multisample16xDrawTransform.generated.cs, Multisample16xDrawTransform.cs)
// repeat an Execute that the built fragments hold, so they are left out; the members here are theirs.
internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample16xDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct TranslationOnlyHardBorderShader
            : ID2D1PixelShader
        {
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly TranslationOnlyConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;

            public TranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invOffset)
            {
                // A translation keeps the sample pattern unscaled, so the unit offsets serve as they are.
                this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                this.transformConstants = new TranslationOnlyConstants(invOffset);
                this.multisample16xConstants = new Multisample16xConstants(Msaa16xUnitOffsets);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader
            : ID2D1PixelShader
        {
            private readonly SoftBorderConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;

            public ScaleTranslationOnlySoftBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
            {
                // The sample pattern follows the inverse scale, so it covers the footprint of one output pixel.
                this.borderConstants = new SoftBorderConstants(inputRect);
                this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
                this.multisample16xConstants = new Multisample16xConstants(GetMsaa16xOffsets(invScale));
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixSoftBorderShader
        {
            private readonly SoftBorderConstants borderConstants;
            private readonly MatrixConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;

            public MatrixSoftBorderShader(RectInt32 inputRect, Matrix3x2Double invTransformMatrix)
            {
                // The sixteen offsets are derived from the inverse matrix once, here, so they follow its
                // rotation and scale and Execute only adds them to the centre position.
                this.borderConstants = new SoftBorderConstants(inputRect);
                this.transformConstants = new MatrixConstants(invTransformMatrix);
                this.multisample16xConstants = new Multisample16xConstants(GetMsaa16xOffsets(invTransformMatrix));
            }
        }
    }
}
