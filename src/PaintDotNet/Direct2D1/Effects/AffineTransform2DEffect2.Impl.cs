/*
 * Builds the Direct2D transform graph for a custom affine-transform effect and supplies parts of
 * the custom draw transforms that render it. Impl reads the four properties exposed by Props
 * (interpolation mode, border mode, a double-precision matrix and sharpness). Each time the effect
 * is prepared for rendering, Impl clears the graph and rebuilds it: an identity matrix passes the
 * input through, an integer translation uses an offset node, a matrix with an all-zero linear part
 * uses an empty effect, and any other matrix goes either to the built-in affine effect or to a
 * custom draw transform chosen by interpolation mode. Graph nodes are created lazily, kept in
 * fields for reuse and released in Dispose. Multisample16xConstants holds sixteen sample offsets
 * and averages the samples taken at them, and FilterDrawTransform picks hard- or soft-border
 * shaders for translation, scale and scale-plus-translation matrices.
 */
using System;
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    /// <summary>
    /// Owns every graph node this effect can use and rebuilds the transform graph from the current
    /// property values during render preparation.
    /// </summary>
    internal sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Each node field is filled on first use with ??= in OnPrepareForRender and reused on
        /// later passes, so repeated preparations reconfigure the same objects. Only the nodes
        /// chosen for the current matrix and mode are placed in the graph; the others stay cached.
        /// </summary>
        private IOffsetTransform? offsetTransform;
        private EffectTransform<AffineTransform2DEffect>? affineTransform2D1;
        private FilterDrawTransform? filterDrawTransform;
        private Multisample4xDrawTransform? multisample4xDrawTransform;
        private Multisample16xDrawTransform? multisample16xDrawTransform;
        private LinearMultisample4xDrawTransform? linearMultisample4xDrawTransform;
        private LinearMultisample16xDrawTransform? linearMultisample16xDrawTransform;
        private NearestNeighborUpLinearDownDrawTransform? nearestNeighborUpLinearDownDrawTransform;
        private NearestNeighborUpLinearMultisample4xDownDrawTransform? nearestNeighborUpLinearMultisample4xDownDrawTransform;
        private EffectTransform<EmptyEffect>? empty;
        private EffectTransform<AffineTransform2DEffect>? affineTransform2D2;
        private EffectTransform<CrossFadeEffect>? crossFadeAffineTransforms;

        /// <summary>
        /// Releases every cached node, including ones that were never placed in the current graph,
        /// before handing off to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.offsetTransform, disposing);
            DisposableUtil.Free(ref this.affineTransform2D1, disposing);
            DisposableUtil.Free(ref this.filterDrawTransform, disposing);
            DisposableUtil.Free(ref this.multisample4xDrawTransform, disposing);
            DisposableUtil.Free(ref this.multisample16xDrawTransform, disposing);
            DisposableUtil.Free(ref this.linearMultisample4xDrawTransform, disposing);
            DisposableUtil.Free(ref this.linearMultisample16xDrawTransform, disposing);
            DisposableUtil.Free(ref this.nearestNeighborUpLinearDownDrawTransform, disposing);
            DisposableUtil.Free(ref this.nearestNeighborUpLinearMultisample4xDownDrawTransform, disposing);
            DisposableUtil.Free(ref this.empty, disposing);
            DisposableUtil.Free(ref this.affineTransform2D2, disposing);
            DisposableUtil.Free(ref this.crossFadeAffineTransforms, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Defaults are stored before base.OnInitialize runs: linear interpolation, soft
            // borders, identity matrix and zero sharpness. With the identity matrix the first
            // render preparation yields a passthrough graph.
            base.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode2.Linear);
            base.Properties.BorderMode.SetValue(BorderMode.Soft);
            base.Properties.TransformMatrix.SetValue(Matrix3x2Double.Identity);
            base.Properties.Sharpness.SetValue(0.0f);
            base.OnInitialize();
        }

        /// <summary>
        /// Rebuilds the graph from scratch on every call, because Clear removes whatever the
        /// previous pass set up. The cases are tested in order, so the cheapest graph that fits the
        /// matrix wins before interpolation mode is even considered.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            AffineTransform2DInterpolationMode2 interpolationMode = base.Properties.InterpolationMode.GetValue();
            BorderMode borderMode = base.Properties.BorderMode.GetValue();
            Matrix3x2Double transformMatrix = base.Properties.TransformMatrix.GetValue();
            // The built-in affine effect takes a float matrix, so this narrowed copy is used for
            // it, while the custom draw transforms receive the double-precision original.
            Matrix3x2Float transformMatrix2 = (Matrix3x2Float)transformMatrix;
            float sharpness = base.Properties.Sharpness.GetValue();

            base.TransformGraph.Clear();

            // Identity is tested before integer translation so it yields a passthrough with no
            // node at all, instead of a zero offset node.
            if (transformMatrix.IsIdentity)
            {
                base.TransformGraph.SetPassthroughGraph(0);
            }
            else if (transformMatrix.IsIntegerTranslation)
            {
                // The offsets are already whole numbers here, so the int casts lose nothing; for
                // example OffsetX 3.0 and OffsetY -2.0 become Point2Int32(3, -2).
                Point2Int32 translation = new((int)transformMatrix.OffsetX, (int)transformMatrix.OffsetY);
                // The offset transform is created with the first translation seen; the assignment
                // after it keeps it current on later passes that reuse it.
                this.offsetTransform ??= base.EffectContext.CreateOffsetTransform(translation);
                this.offsetTransform.Offset = translation;
                base.TransformGraph.SetSingleTransformNode(this.offsetTransform);
            }
            else if (IsDefinitelyEmptyOutputMatrix(transformMatrix))
            {
                // A zero linear part maps the whole input onto one point, so an empty effect
                // stands in for any sampling.
                this.empty ??= new(new EmptyEffect(base.EffectContext));
                base.TransformGraph.SetSingleTransformNode(this.empty);
            }
            else
            {
                // Cubic, high-quality cubic and anisotropic modes go to the built-in
                // AffineTransform2DEffect. All other modes are handled by the custom draw
                // transforms in the switch further down.
                if ((interpolationMode == AffineTransform2DInterpolationMode2.Cubic) ||
                    (interpolationMode == AffineTransform2DInterpolationMode2.HighQualityCubic) ||
                    (interpolationMode == AffineTransform2DInterpolationMode2.Anisotropic))
                {
                    if (interpolationMode == AffineTransform2DInterpolationMode2.Multisample16x)
                    {
                        interpolationMode = AffineTransform2DInterpolationMode2.Multisample4x;
                    }
                    else if (interpolationMode == AffineTransform2DInterpolationMode2.NearestNeighborUpLinearDown ||
                             interpolationMode == AffineTransform2DInterpolationMode2.NearestNeighborUpLinearMultisample4xDown)
                    {
                        interpolationMode = AffineTransform2DInterpolationMode2.NearestNeighbor;
                    }
                    else if (interpolationMode == AffineTransform2DInterpolationMode2.LinearMultisample16x)
                    {
                        interpolationMode = AffineTransform2DInterpolationMode2.LinearMultisample4x;
                    }

                    // This branch builds a three-node graph. Both affine effects read effect input
                    // 0, one with linear and one with multisample-linear interpolation, and the
                    // cross-fade effect takes them as inputs 0 and 1 with source weight 0.5.
                    if (interpolationMode == AffineTransform2DInterpolationMode2.LinearMultisample4x ||
                        interpolationMode == AffineTransform2DInterpolationMode2.LinearMultisample16x)
                    {
                        this.affineTransform2D1 ??= new(new AffineTransform2DEffect(base.EffectContext));
                        this.affineTransform2D1.Effect.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode.Linear);
                        this.affineTransform2D1.Effect.Properties.BorderMode.SetValue(borderMode);
                        this.affineTransform2D1.Effect.Properties.TransformMatrix.SetValue(transformMatrix2);
                        this.affineTransform2D1.Effect.Properties.Sharpness.SetValue(sharpness);

                        this.affineTransform2D2 ??= new(new AffineTransform2DEffect(base.EffectContext));
                        affineTransform2D2.Effect.Properties.InterpolationMode.SetValue(AffineTransform2DInterpolationMode.MultiSampleLinear);
                        affineTransform2D2.Effect.Properties.BorderMode.SetValue(borderMode);
                        affineTransform2D2.Effect.Properties.TransformMatrix.SetValue(transformMatrix2);
                        affineTransform2D2.Effect.Properties.Sharpness.SetValue(sharpness);

                        this.crossFadeAffineTransforms ??= new(new CrossFadeEffect(base.EffectContext));
                        float sourceWeight = 0.5f;
                        this.crossFadeAffineTransforms.Effect.Properties.SourceWeight.SetValue(sourceWeight);

                        base.TransformGraph.AddNode(this.affineTransform2D1);
                        base.TransformGraph.AddNode(this.affineTransform2D2);
                        base.TransformGraph.AddNode(this.crossFadeAffineTransforms);
                        base.TransformGraph.ConnectToEffectInput(0, this.affineTransform2D1, 0);
                        base.TransformGraph.ConnectToEffectInput(0, this.affineTransform2D2, 0);
                        base.TransformGraph.ConnectNode(this.affineTransform2D1, this.crossFadeAffineTransforms, 0);
                        base.TransformGraph.ConnectNode(this.affineTransform2D2, this.crossFadeAffineTransforms, 1);
                        base.TransformGraph.SetOutputNode(this.crossFadeAffineTransforms);
                    }
                    else
                    {
                        if (interpolationMode == AffineTransform2DInterpolationMode2.Multisample16x)
                        {
                            interpolationMode = AffineTransform2DInterpolationMode2.Multisample4x;
                        }

                        this.affineTransform2D1 ??= new(new AffineTransform2DEffect(base.EffectContext));
                        // The cast converts by underlying numeric value, so it relies on the two
                        // enums giving the same numbers to any mode that reaches this line.
                        this.affineTransform2D1.Effect.Properties.InterpolationMode.SetValue((AffineTransform2DInterpolationMode)interpolationMode);
                        this.affineTransform2D1.Effect.Properties.BorderMode.SetValue(borderMode);
                        this.affineTransform2D1.Effect.Properties.TransformMatrix.SetValue(transformMatrix2);
                        this.affineTransform2D1.Effect.Properties.Sharpness.SetValue(sharpness);
                        base.TransformGraph.SetSingleTransformNode(this.affineTransform2D1);
                    }
                }
                else
                {
                    // Each custom case lazily creates its draw transform, gives it the double
                    // matrix and border mode, and makes it the only node. Sharpness is not passed
                    // to these transforms.
                    switch (interpolationMode)
                    {
                        case AffineTransform2DInterpolationMode2.Multisample4x:
                            this.multisample4xDrawTransform ??= new(base.EffectContext);
                            this.multisample4xDrawTransform.TransformMatrix = transformMatrix;
                            this.multisample4xDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.multisample4xDrawTransform);
                            break;

                        case AffineTransform2DInterpolationMode2.Multisample16x:
                            this.multisample16xDrawTransform ??= new(base.EffectContext);
                            this.multisample16xDrawTransform.TransformMatrix = transformMatrix;
                            this.multisample16xDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.multisample16xDrawTransform);
                            break;

                        case AffineTransform2DInterpolationMode2.LinearMultisample4x:
                            this.linearMultisample4xDrawTransform ??= new(base.EffectContext);
                            this.linearMultisample4xDrawTransform.TransformMatrix = transformMatrix;
                            this.linearMultisample4xDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.linearMultisample4xDrawTransform);
                            break;

                        case AffineTransform2DInterpolationMode2.LinearMultisample16x:
                            this.linearMultisample16xDrawTransform ??= new(base.EffectContext);
                            this.linearMultisample16xDrawTransform.TransformMatrix = transformMatrix;
                            this.linearMultisample16xDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.linearMultisample16xDrawTransform);
                            break;

                        case AffineTransform2DInterpolationMode2.NearestNeighborUpLinearDown:
                            this.nearestNeighborUpLinearDownDrawTransform ??= new(base.EffectContext);
                            this.nearestNeighborUpLinearDownDrawTransform.TransformMatrix = transformMatrix;
                            this.nearestNeighborUpLinearDownDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.nearestNeighborUpLinearDownDrawTransform);
                            break;

                        case AffineTransform2DInterpolationMode2.NearestNeighborUpLinearMultisample4xDown:
                            this.nearestNeighborUpLinearMultisample4xDownDrawTransform ??= new(base.EffectContext);
                            this.nearestNeighborUpLinearMultisample4xDownDrawTransform.TransformMatrix = transformMatrix;
                            this.nearestNeighborUpLinearMultisample4xDownDrawTransform.BorderMode = borderMode;
                            base.TransformGraph.SetSingleTransformNode(this.nearestNeighborUpLinearMultisample4xDownDrawTransform);
                            break;

                        default:
                            // Only NearestNeighbor and Linear are mapped to a filter, using point
                            // and linear sampling respectively.
                            TextureFilter filter;

                            switch (interpolationMode)
                            {
                                case AffineTransform2DInterpolationMode2.NearestNeighbor:
                                    filter = TextureFilter.MinMagMipPoint;
                                    break;

                                case AffineTransform2DInterpolationMode2.Linear:
                                    filter = TextureFilter.MinMagMipLinear;
                                    break;

                                default:
                                    // Any mode not handled above ends here as an internal error
                                    // rather than rendering with a guessed filter.
                                    throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(interpolationMode));
                            }

                            this.filterDrawTransform ??= new(base.EffectContext);
                            this.filterDrawTransform.TransformMatrix = transformMatrix;
                            this.filterDrawTransform.BorderMode = borderMode;
                            this.filterDrawTransform.Filter = filter;
                            base.TransformGraph.SetSingleTransformNode(this.filterDrawTransform);
                            break;
                    }
                }
            }

            // The base call runs only after the graph for this pass is complete.
            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// Tests for exact zeros only. For example, M11 = M12 = M21 = M22 = 0 with offset (5, 7)
        /// sends every point to (5, 7), while a tiny nonzero scale such as 1e-9 takes the normal
        /// interpolation path.
        /// </summary>
        private static bool IsDefinitelyEmptyOutputMatrix(in Matrix3x2Double matrix) =>
            matrix.M11 == 0.0 && matrix.M12 == 0.0 && matrix.M21 == 0.0 && matrix.M22 == 0.0;
    }

    internal abstract partial class BaseDrawTransform
        : DrawTransform
    {
        /// <summary>
        /// Maps a scene position to the position at which the input is sampled.
        /// </summary>
        internal interface ITransformConstants
        {
            Float2 TransformSceneToSamplePosition(Float2 scenePos);
        }

        /// <summary>
        /// Holds sixteen fixed offsets for 16x multisampling. Each GetSamplePosN adds one offset to
        /// a base sample position, and CombineSamples merges the colours read at those positions.
        /// </summary>
        internal readonly struct Multisample16xConstants
        {
            private readonly Float2 offset0;
            private readonly Float2 offset1;
            private readonly Float2 offset2;
            private readonly Float2 offset3;
            private readonly Float2 offset4;
            private readonly Float2 offset5;
            private readonly Float2 offset6;
            private readonly Float2 offset7;
            private readonly Float2 offset8;
            private readonly Float2 offset9;
            private readonly Float2 offset10;
            private readonly Float2 offset11;
            private readonly Float2 offset12;
            private readonly Float2 offset13;
            private readonly Float2 offset14;
            private readonly Float2 offset15;

            /// <summary>
            /// Requires at least sixteen offsets; a shorter span throws on indexing, and elements
            /// past the sixteenth are ignored. Unsafe.BitCast requires the two vector types to be
            /// the same size.
            /// </summary>
            public Multisample16xConstants(ReadOnlySpan<Vector2Float> offsets)
            {
                this.offset0 = Unsafe.BitCast<Vector2Float, Float2>(offsets[0]);
                this.offset1 = Unsafe.BitCast<Vector2Float, Float2>(offsets[1]);
                this.offset2 = Unsafe.BitCast<Vector2Float, Float2>(offsets[2]);
                this.offset3 = Unsafe.BitCast<Vector2Float, Float2>(offsets[3]);
                this.offset4 = Unsafe.BitCast<Vector2Float, Float2>(offsets[4]);
                this.offset5 = Unsafe.BitCast<Vector2Float, Float2>(offsets[5]);
                this.offset6 = Unsafe.BitCast<Vector2Float, Float2>(offsets[6]);
                this.offset7 = Unsafe.BitCast<Vector2Float, Float2>(offsets[7]);
                this.offset8 = Unsafe.BitCast<Vector2Float, Float2>(offsets[8]);
                this.offset9 = Unsafe.BitCast<Vector2Float, Float2>(offsets[9]);
                this.offset10 = Unsafe.BitCast<Vector2Float, Float2>(offsets[10]);
                this.offset11 = Unsafe.BitCast<Vector2Float, Float2>(offsets[11]);
                this.offset12 = Unsafe.BitCast<Vector2Float, Float2>(offsets[12]);
                this.offset13 = Unsafe.BitCast<Vector2Float, Float2>(offsets[13]);
                this.offset14 = Unsafe.BitCast<Vector2Float, Float2>(offsets[14]);
                this.offset15 = Unsafe.BitCast<Vector2Float, Float2>(offsets[15]);
            }

            /// <summary>
            /// GetSamplePos1 through GetSamplePos16 pair one-to-one with offset0 through offset15.
            /// </summary>
            public Float2 GetSamplePos1(Float2 samplePos) => samplePos + this.offset0;
            public Float2 GetSamplePos2(Float2 samplePos) => samplePos + this.offset1;
            public Float2 GetSamplePos3(Float2 samplePos) => samplePos + this.offset2;
            public Float2 GetSamplePos4(Float2 samplePos) => samplePos + this.offset3;
            public Float2 GetSamplePos5(Float2 samplePos) => samplePos + this.offset4;
            public Float2 GetSamplePos6(Float2 samplePos) => samplePos + this.offset5;
            public Float2 GetSamplePos7(Float2 samplePos) => samplePos + this.offset6;
            public Float2 GetSamplePos8(Float2 samplePos) => samplePos + this.offset7;
            public Float2 GetSamplePos9(Float2 samplePos) => samplePos + this.offset8;
            public Float2 GetSamplePos10(Float2 samplePos) => samplePos + this.offset9;
            public Float2 GetSamplePos11(Float2 samplePos) => samplePos + this.offset10;
            public Float2 GetSamplePos12(Float2 samplePos) => samplePos + this.offset11;
            public Float2 GetSamplePos13(Float2 samplePos) => samplePos + this.offset12;
            public Float2 GetSamplePos14(Float2 samplePos) => samplePos + this.offset13;
            public Float2 GetSamplePos15(Float2 samplePos) => samplePos + this.offset14;
            public Float2 GetSamplePos16(Float2 samplePos) => samplePos + this.offset15;

            /// <summary>
            /// Gives all sixteen samples equal weight: the sum is scaled by 1/16, so sixteen
            /// samples that all equal v return v.
            /// </summary>
            public Float4 CombineSamples(
                Float4 sample1,
                Float4 sample2,
                Float4 sample3,
                Float4 sample4,
                Float4 sample5,
                Float4 sample6,
                Float4 sample7,
                Float4 sample8,
                Float4 sample9,
                Float4 sample10,
                Float4 sample11,
                Float4 sample12,
                Float4 sample13,
                Float4 sample14,
                Float4 sample15,
                Float4 sample16)
            {
                return (1.0f / 16.0f) * (sample1 + sample2 + sample3 + sample4 + sample5 + sample6 + sample7 + sample8 + sample9 + sample10 + sample11 + sample12 + sample13 + sample14 + sample15 + sample16);
            }

            /// <summary>
            /// Weights the linear sample 0.5 and each of the sixteen samples 1/32, so the two
            /// groups contribute half each. If every input equals v, the result is 0.5v + 16v/32 =
            /// v.
            /// </summary>
            public Float4 CombineSamples(
                Float4 linearSample,
                Float4 sample1,
                Float4 sample2,
                Float4 sample3,
                Float4 sample4,
                Float4 sample5,
                Float4 sample6,
                Float4 sample7,
                Float4 sample8,
                Float4 sample9,
                Float4 sample10,
                Float4 sample11,
                Float4 sample12,
                Float4 sample13,
                Float4 sample14,
                Float4 sample15,
                Float4 sample16)
            {
                return Hlsl.Mad(linearSample, 0.5f, (1.0f / 32.0f) * (sample1 + sample2 + sample3 + sample4 + sample5 + sample6 + sample7 + sample8 + sample9 + sample10 + sample11 + sample12 + sample13 + sample14 + sample15 + sample16));
            }
        }

        /// <summary>
        /// Returns the colour sampled at a position; the border constants type decides what this
        /// gives near the input's edges.
        /// </summary>
        internal interface IBorderConstants
        {
            Float4 GetSample(Float2 samplePos);
        }
    }

    /// <summary>
    /// Exposes the effect's input 0 and its four properties by index. Impl reads them on each
    /// render preparation.
    /// </summary>
    public sealed class Props : CustomEffectProperties
    {
        public EffectInputAccessor Input => base.CreateInputAccessor(0);
        public EffectPropertyAccessor<AffineTransform2DInterpolationMode2> InterpolationMode => base.CreateEnumPropertyAccessor<AffineTransform2DInterpolationMode2>(0);
        public EffectPropertyAccessor<PaintDotNet.Direct2D1.BorderMode> BorderMode => base.CreateEnumPropertyAccessor<PaintDotNet.Direct2D1.BorderMode>(1);
        /// <summary>
        /// Stored as a blob of Matrix3x2Double so the matrix keeps double precision until Impl
        /// narrows it for the built-in affine effect.
        /// </summary>
        public EffectPropertyAccessor<Matrix3x2Double> TransformMatrix => base.CreateValueAsBlobPropertyAccessor<Matrix3x2Double>(2);
        public EffectPropertyAccessor<float> Sharpness => base.CreateFloatPropertyAccessor(3);

        /// <summary>
        /// Every call creates a new Impl, so graph nodes are not shared between effect instances.
        /// </summary>
        protected override CustomEffectImpl CreateImpl() => new Impl();
    }

    internal sealed partial class FilterDrawTransform : BaseDrawTransform
    {
        /// <summary>
        /// Passes the context and a fixed 0.5 argument to the base draw transform.
        /// </summary>
        public FilterDrawTransform(IDeviceEffectContext effectContext)
            : base(effectContext, 0.5)
        {
        }

        /// <summary>
        /// Selects the shader for a translation-only matrix, choosing the hard- or soft-border
        /// variant from softBorder.
        /// </summary>
        protected override ShaderDescriptor OnCreateTranslationOnlyShader(RectInt32 inputRect, Vector2Double offset, bool softBorder)
        {
            if (!softBorder)
            {
                TranslationOnlyHardBorderShader translationOnlyHardBorderShader = new(this.InputRect, offset);
                return GetPixelShaderDescriptor(translationOnlyHardBorderShader);
            }
            else
            {
                TranslationOnlySoftBorderShader translationOnlySoftBorderShader = new(this.InputRect, offset);
                return GetPixelShaderDescriptor(translationOnlySoftBorderShader);
            }
        }

        /// <summary>
        /// Selects the shader for a scale-only matrix, choosing the border variant the same way as
        /// the translation case.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleOnlyShader(RectInt32 inputRect, Vector2Double scale, bool softBorder)
        {
            if (!softBorder)
            {
                ScaleOnlyHardBorderShader scaleOnlyHardBorderShader = new(this.InputRect, scale);
                return GetPixelShaderDescriptor(scaleOnlyHardBorderShader);
            }
            else
            {
                ScaleOnlySoftBorderShader scaleOnlySoftBorderShader = new(this.InputRect, scale);
                return GetPixelShaderDescriptor(scaleOnlySoftBorderShader);
            }
        }

        /// <summary>
        /// Selects the shader for a matrix with both scale and translation, choosing the border
        /// variant the same way as the other cases.
        /// </summary>
        protected override ShaderDescriptor OnCreateScaleTranslationOnlyShader(RectInt32 inputRect, Vector2Double scale, Vector2Double offset, bool softBorder)
        {
            if (!softBorder)
            {
                ScaleTranslationOnlyHardBorderShader scaleTranslationOnlyHardBorderShader = new(this.InputRect, scale, offset);
                return GetPixelShaderDescriptor(scaleTranslationOnlyHardBorderShader);
            }
            else
            {
                ScaleTranslationOnlySoftBorderShader scaleTranslationOnlySoftBorderShader = new(this.InputRect, scale, offset);
                return GetPixelShaderDescriptor(scaleTranslationOnlySoftBorderShader);
            }
        }
    }
}
