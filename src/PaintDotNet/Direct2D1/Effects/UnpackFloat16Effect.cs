/*
 * Direct2D effect that reads each input pixel as four 32-bit words, takes either the low or the
 * high 16 bits of each word, and converts that half-precision value to float32. Props exposes the
 * single input and the Channel property. Impl sets Channel to Low when it initializes, and on
 * every render preparation builds the pixel shader for the chosen channel and installs it as the
 * only transform node.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using System;
using Float16 = System.Half;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Unpacks one of the two float16s stored in each pixel, based on the user's choice of channel.
/// </summary>
public sealed partial class UnpackFloat16Effect
    : CustomEffect<UnpackFloat16Effect.Props>
{
    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        public Impl()
        {
        }

        protected override void OnInitialize()
        {
            // Low is the default until a caller sets Channel; any value other than Low or High
            // makes render preparation throw.
            Properties.Channel.SetValue(UnpackFloat16Channel.Low);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var channel = Properties.Channel.GetValue();
            using ITransformNode channelUnpacker = channel switch
            {
                UnpackFloat16Channel.Low => new PixelShaderTransform<UnpackLowShader>(EffectContext),
                UnpackFloat16Channel.High => new PixelShaderTransform<UnpackHighShader>(EffectContext),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(channel, nameof(channel)),
            };

            // The node is rebuilt on each preparation, so a changed Channel takes effect on the
            // next render; the using declaration releases this local reference only after the
            // graph has been given the node.
            TransformGraph.SetSingleTransformNode(channelUnpacker);

            base.OnPrepareForRender(changeType);
        }
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Unpack Float16";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Composite;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Takes an image that is encoded to have two float16s per pixel, unpacks either the high or low value, and converts it to float32. This is the inverse of the Pack Float32 effect.";
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Enum property at index 0, read by Impl when it prepares to render.
        /// </summary>
        public EffectPropertyAccessor<UnpackFloat16Channel> Channel => CreateEnumPropertyAccessor<UnpackFloat16Channel>(0);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct UnpackLowShader : IPixelShader<UnpackLowShader>
    {
        /// <summary>
        /// The input is declared with point filtering, because any interpolation between
        /// neighbouring pixels would blend the packed bit patterns into meaningless values.
        /// </summary>
        public Float4 Execute()
        {
            // float4 input = D2DGetInput(0);
            // return f16tof32(asuint(input) & 0x0000FFFFU);
            var input = D2D.GetInput(0);
            // Reinterprets the bits of each float component as a uint, with no numeric conversion.
            var inputAsUInt = Hlsl.AsUInt(input);
            // For a word 0x40003C00 the mask keeps 0x3C00, which is 1.0 in float16.
            var outputRaw = inputAsUInt & 0x0000FFFFU;
            return Hlsl.Float16ToFloat32(outputRaw);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct UnpackHighShader : IPixelShader<UnpackHighShader>
    {
        public Float4 Execute()
        {
            // float4 input = D2DGetInput(0);
            // return f16tof32(asuint(input) >> (uint4)16);
            var input = D2D.GetInput(0);
            var inputAsUInt = Hlsl.AsUInt(input);
            // The unsigned shift brings the high half down and fills the top with zeros; for
            // 0x40003C00 it gives 0x4000, which is 2.0 in float16.
            var outputRaw = inputAsUInt >> 16U;
            return Hlsl.Float16ToFloat32(outputRaw);
        }
    }

    public UnpackFloat16Effect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Sets both the input image and the channel right after base construction.
    /// </summary>
    public UnpackFloat16Effect(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        UnpackFloat16Channel channel)
        : this(factory)
     {
         Properties.Input.Set(input);
         Properties.Channel.SetValue(channel);
     }
}
