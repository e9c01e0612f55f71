/*
 * Builds a chain of pixel shader transforms: one node per sample map, all reading the same input
 * 0. The first node samples the input at the positions held in the map at input 1. Each later node
 * samples at the positions of its own map and adds the result to the previous node's output, and
 * the last node is the effect's output. The TransformImpl reference is read once per render and
 * handed to every node; each node keeps its own reference, so the value that was read is disposed
 * at the end. Transforms are kept across renders and reused.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Samples its Input (input 0) at the positions that each sample map (inputs 1 and up) holds in
/// its X and Y, and adds up the samples of all the maps; the caller divides the sum by the number
/// of maps. SamplingMode is the filter the input is read with. TransformImpl, when set, maps the
/// rectangles for Direct2D (how far from its own position a sample may reach); without it the
/// whole input is read for any output.
/// </summary>
internal sealed partial class MultisampleInputEffect
    : CustomEffect<MultisampleInputEffect.Props>
{
    public MultisampleInputEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec samplingModeSpec = new(MultisampleInputSamplingMode.Linear);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Multisample Input";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetDescription() => "Samples an image at the positions held by one or more sample maps and adds up the samples.";

        /// <summary>
        /// The input and at least one sample map.
        /// </summary>
        protected override int? GetMinInputs() => 2;

        /// <summary>
        /// Each map beyond the first adds one node to the chain.
        /// </summary>
        protected override int? GetMaxInputs() => int.MaxValue;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Property indices are numbered separately from input indices, so property 0 is not the
        /// same thing as input 0.
        /// </summary>
        public EffectPropertyAccessor<MultisampleInputSamplingMode> SamplingMode => CreateEnumPropertyAccessor<MultisampleInputSamplingMode>(0, samplingModeSpec);

        public EffectPropertyAccessor<IPixelShaderTransformImpl> TransformImpl => CreateObjectRefPropertyAccessor<IPixelShaderTransformImpl>(1);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private SampleTransform<FirstSampleShader>? firstTransform;
        /// <summary>
        /// Slot i holds the node for the map at input i + 2.
        /// </summary>
        private PooledArrayList<SampleTransform<AddSampleShader>> addTransforms = PooledArrayList<SampleTransform<AddSampleShader>>.Get();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.FreeContents<SampleTransform<AddSampleShader>>(this.addTransforms);
            }

            DisposableUtil.Free(ref this.addTransforms, disposing);
            DisposableUtil.Free(ref this.firstTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Sets the sampling mode explicitly at initialization, to the same value as the spec
            // default.
            this.Properties.SamplingMode.SetValue(MultisampleInputSamplingMode.Linear);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            TransformGraph.Clear();

            // The input filter's value is the sampling mode's (point 0, linear 0x15).
            InputDescriptionOverride[] filter = [new InputDescriptionOverride(0, (TextureFilter)this.Properties.SamplingMode.GetValue(), null)];
            IPixelShaderTransformImpl? transformImpl = this.Properties.TransformImpl.GetValue();

            try
            {
                // The first map's samples start the sum; each later map adds its own to it.
                int addCount = TransformGraph.InputCount - 2;
                // Surplus nodes are disposed before Count is lowered, since lowering it drops them
                // from the list.
                for (int i = addCount; i < this.addTransforms.Count; ++i)
                {
                    this.addTransforms[i]?.Dispose();
                }

                this.addTransforms.Count = addCount;

                // The first node is created once; its filter and custom impl are refreshed on
                // every render.
                this.firstTransform ??= new SampleTransform<FirstSampleShader>(EffectContext);
                this.firstTransform.SetInputDescriptionOverrides(filter);
                this.firstTransform.SetCustomImpl(transformImpl);
                TransformGraph.AddNode(this.firstTransform);
                TransformGraph.ConnectToEffectInput(0, this.firstTransform, 0);
                TransformGraph.ConnectToEffectInput(1, this.firstTransform, 1);

                ITransformNode last = this.firstTransform;

                for (int i = 0; i < addCount; ++i)
                {
                    this.addTransforms[i] ??= new SampleTransform<AddSampleShader>(EffectContext);
                    this.addTransforms[i].SetInputDescriptionOverrides(filter);
                    this.addTransforms[i].SetCustomImpl(transformImpl);
                    TransformGraph.AddNode(this.addTransforms[i]);
                    TransformGraph.ConnectToEffectInput(0, this.addTransforms[i], 0);
                    TransformGraph.ConnectToEffectInput(i + 2, this.addTransforms[i], 1);
                    // The previous node's sum goes into input 2 of the add shader.
                    TransformGraph.ConnectNode(last, this.addTransforms[i], 2);
                    last = this.addTransforms[i];
                }

                // With exactly two inputs, the first node is the output.
                TransformGraph.SetOutputNode(last);
            }
            finally
            {
                // Each node took its own reference in SetCustomImpl, so the reference read here is
                // released even when building the graph throws.
                transformImpl?.Dispose();
            }

            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// A shader's transform whose rectangles are mapped by the effect's TransformImpl when one is
    /// set, else as the shader declares its inputs.
    /// </summary>
    private sealed class SampleTransform<TShader>
        : PixelShaderTransformBase<TShader>
        where TShader : unmanaged, IPixelShader<TShader>
    {
        private IPixelShaderTransformImpl? customImpl;

        public SampleTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.customImpl, disposing);
            base.Dispose(disposing);
        }

        public void SetCustomImpl(IPixelShaderTransformImpl? impl)
        {
            // The new reference is taken before the old one is freed, so passing the impl that is
            // already held keeps it alive; passing null clears it.
            IPixelShaderTransformImpl? newImpl = (IPixelShaderTransformImpl?)impl?.CreateRef();
            DisposableUtil.Free(ref this.customImpl);
            this.customImpl = newImpl;
        }

        protected override void OnMapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Without a custom impl, the rectangles are mapped as the shader declares its inputs.
            if (this.customImpl is null)
            {
                base.OnMapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
            }
            else
            {
                this.customImpl.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
            }
        }

        protected override void OnMapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            if (this.customImpl is null)
            {
                base.OnMapOutputRectToInputRects(outputRect, inputRects);
            }
            else
            {
                this.customImpl.MapOutputRectToInputRects(outputRect, inputRects);
            }
        }

        /// <summary>
        /// Invalid areas follow the same choice: the custom impl if one is set, else the base
        /// mapping.
        /// </summary>
        protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            if (this.customImpl is null)
            {
                base.OnMapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
            }
            else
            {
                this.customImpl.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
            }
        }
    }

    /// <summary>
    /// The input sampled where the sample map (input 1) says.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputComplex(0)]
    [D2DInputSimple(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FirstSampleShader
        : IPixelShader<FirstSampleShader>
    {
        static IPixelShaderTransformImpl IPixelShader<FirstSampleShader>.CreateTransform(in FirstSampleShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Input 1 is simple, so it is read at this output pixel; its X and Y give the position at
        /// which the complex input 0 is sampled.
        /// </summary>
        public float4 Execute()
        {
            return D2D.SampleInputAtPosition(0, D2D.GetInput(1).XY);
        }
    }

    /// <summary>
    /// The sum so far (input 2) and the input sampled where the sample map (input 1) says.
    /// </summary>
    [D2DInputCount(3)]
    [D2DInputComplex(0)]
    [D2DInputSimple(1)]
    [D2DInputSimple(2)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AddSampleShader
        : IPixelShader<AddSampleShader>
    {
        static IPixelShaderTransformImpl IPixelShader<AddSampleShader>.CreateTransform(in AddSampleShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // The Float32 output buffer lets the running sum grow past 1 before the caller divides
            // it by the number of maps.
            return D2D.GetInput(2) + D2D.SampleInputAtPosition(0, D2D.GetInput(1).XY);
        }
    }
}
