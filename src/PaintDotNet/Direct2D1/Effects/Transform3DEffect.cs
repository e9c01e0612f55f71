/*
 * Exposes the 3D transform effect's input, an interpolation mode at index 0, a border mode at
 * index 1 and a 4x4 float matrix at index 2.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class Transform3DEffect : Direct2DEffect<Transform3DEffect.Props>
    {
        public Transform3DEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Transform3D;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<Transform3DInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<Transform3DInterpolationMode>(0);

            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1);

            /// <summary>
            /// Unlike in the scale effect, the enums come first here and the numeric value comes
            /// last.
            /// </summary>
            public EffectPropertyAccessor<Rendering.Matrix4x4Float> TransformMatrix => CreatePropertyAccessor(2, Matrix4x4FloatPropertyConverter.Instance);
        }
    }
}
