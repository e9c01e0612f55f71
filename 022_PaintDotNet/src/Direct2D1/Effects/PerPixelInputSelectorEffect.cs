using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Chooses each output pixel from its inputs by a value map. Input 0 is the map (its first
/// channel is the value); input i + 1 is the image for SelectorLevels[i], the levels ascending. A
/// value between two levels blends their two images linearly, a value at or below the first level
/// takes the first image, at or above the last the last image. The images are blended
/// premultiplied; with straight alpha they are premultiplied first and the result is returned
/// straight.
/// </summary>
internal sealed partial class PerPixelInputSelectorEffect
    : CustomEffect<PerPixelInputSelectorEffect.Props>
{
    public PerPixelInputSelectorEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PerPixelInputSelectorAlphaMode.Premultiplied);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// The map and one image for each level: InputCount is set to the level count plus one.
        /// </summary>
        protected override int? GetMinInputs() => 1;

        protected override int? GetMaxInputs() => int.MaxValue;

        public EffectInputAccessor ValueMap => CreateInputAccessor(0);

        public EffectPropertyAccessor<IReadOnlyList<float>> SelectorLevels => CreateReadOnlyListAsBlobPropertyAccessor<float>(0);

        public EffectPropertyAccessor<PerPixelInputSelectorAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PerPixelInputSelectorAlphaMode>(1, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<FirstLevelShader>? firstLevel;
        private PooledArrayList<PixelShaderTransform<NextLevelShader>> nextLevels;

        public Impl()
        {
            this.nextLevels = PooledArrayList<PixelShaderTransform<NextLevelShader>>.Get();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.FreeContents<PixelShaderTransform<NextLevelShader>>(this.nextLevels);
            }

            DisposableUtil.Free(ref this.nextLevels, disposing);
            DisposableUtil.Free(ref this.firstLevel, disposing);
            base.Dispose(disposing);
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            IReadOnlyList<float> levels = Properties.SelectorLevels.GetValue() ?? Array.Empty<float>();
            int levelCount = Math.Min(levels.Count, TransformGraph.InputCount - 1);
            int straight = Properties.AlphaMode.GetValue() == PerPixelInputSelectorAlphaMode.Straight ? 1 : 0;

            TransformGraph.Clear();

            if (levelCount <= 0)
            {
                // No image to choose from: the output is empty, as the input selector's is.
                using EmptyEffect emptyEffect = new(EffectContext);
                ITransformNode emptyNode = EffectContext.CreateTransformNodeFromEffect(emptyEffect);
                TransformGraph.SetSingleTransformNode(emptyNode);
                base.OnPrepareForRender(changeType);
                return;
            }

            // Each stage adds its image times its level's weight: one at its level, falling
            // linearly to zero at the levels beside it (the first level keeps one below it, the
            // last above it), so the weights of any value add up to one.
            float Lower(int i) => levels[Math.Max(0, i - 1)];
            float Upper(int i) => levels[Math.Min(levelCount - 1, i + 1)];

            this.firstLevel ??= new PixelShaderTransform<FirstLevelShader>(EffectContext);
            this.firstLevel.SetConstants(new FirstLevelShader(Lower(0), levels[0], Upper(0), straight, levelCount == 1 ? straight : 0));
            TransformGraph.AddNode(this.firstLevel);
            TransformGraph.ConnectToEffectInput(0, this.firstLevel, 0);
            TransformGraph.ConnectToEffectInput(1, this.firstLevel, 1);

            for (int i = levelCount - 1; i < this.nextLevels.Count; ++i)
            {
                this.nextLevels[i]?.Dispose();
            }

            this.nextLevels.Count = levelCount - 1;

            ITransformNode previous = this.firstLevel;
            for (int i = 1; i < levelCount; ++i)
            {
                PixelShaderTransform<NextLevelShader> stage = this.nextLevels[i - 1] ??= new PixelShaderTransform<NextLevelShader>(EffectContext);
                stage.SetConstants(new NextLevelShader(Lower(i), levels[i], Upper(i), straight, i == levelCount - 1 ? straight : 0));
                TransformGraph.AddNode(stage);
                TransformGraph.ConnectToEffectInput(0, stage, 0);
                TransformGraph.ConnectToEffectInput(i + 1, stage, 1);
                TransformGraph.ConnectNode(previous, stage, 2);
                previous = stage;
            }

            TransformGraph.SetOutputNode(previous);
            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// The weight of the level at <paramref name="level"/> for <paramref name="value"/>, the
    /// levels beside it at <paramref name="lower"/> and <paramref name="upper"/> (equal to it at
    /// the ends).
    /// </summary>
    private static float GetLevelWeight(float value, float lower, float level, float upper)
    {
        if (value <= level)
        {
            return level > lower ? Hlsl.Saturate((value - lower) / (level - lower)) : 1.0f;
        }
        else
        {
            return upper > level ? Hlsl.Saturate((upper - value) / (upper - level)) : 1.0f;
        }
    }

    private static Float4 Premultiply(Float4 color)
    {
        return new Float4(color.XYZ * color.W, color.W);
    }

    private static Float4 Unpremultiply(Float4 color)
    {
        return color.W > 0.0f ? new Float4(color.XYZ / color.W, color.W) : new Float4(0.0f, 0.0f, 0.0f, 0.0f);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0)]
    [D2DInputSimple(1), D2DInputDescription(1)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FirstLevelShader
        : IPixelShader<FirstLevelShader>
    {
        private readonly float lower;
        private readonly float level;
        private readonly float upper;
        private readonly int premultiplyInput;
        private readonly int unpremultiplyOutput;

        static IPixelShaderTransformImpl IPixelShader<FirstLevelShader>.CreateTransform(in FirstLevelShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        public Float4 Execute()
        {
            float value = D2D.GetInput(0).X;
            Float4 color = D2D.GetInput(1);
            if (this.premultiplyInput != 0)
            {
                color = Premultiply(color);
            }

            Float4 result = color * GetLevelWeight(value, this.lower, this.level, this.upper);
            return this.unpremultiplyOutput != 0 ? Unpremultiply(result) : result;
        }
    }

    [D2DInputCount(3)]
    [D2DInputSimple(0), D2DInputDescription(0)]
    [D2DInputSimple(1), D2DInputDescription(1)]
    [D2DInputSimple(2), D2DInputDescription(2)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct NextLevelShader
        : IPixelShader<NextLevelShader>
    {
        private readonly float lower;
        private readonly float level;
        private readonly float upper;
        private readonly int premultiplyInput;
        private readonly int unpremultiplyOutput;

        static IPixelShaderTransformImpl IPixelShader<NextLevelShader>.CreateTransform(in NextLevelShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        public Float4 Execute()
        {
            float value = D2D.GetInput(0).X;
            Float4 color = D2D.GetInput(1);
            if (this.premultiplyInput != 0)
            {
                color = Premultiply(color);
            }

            Float4 result = D2D.GetInput(2) + (color * GetLevelWeight(value, this.lower, this.level, this.upper));
            return this.unpremultiplyOutput != 0 ? Unpremultiply(result) : result;
        }
    }
}
