/*
 * Builds a Direct2D custom effect that takes two float32 images, rounds each one to float16 by its
 * own floor or ceiling mode, and packs both results into a single float32 output image. The effect
 * class stores the inputs and modes. Each time rendering is prepared, Impl picks one of four
 * shader structs from the pair of modes and installs it as the graph's only transform. Every
 * shader reads both inputs at the same pixel and hands them to the HlslHelpers rounding and
 * packing routines. PackTransform maps rectangles one to one, so each output pixel lines up with
 * the input pixels it came from.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using static PaintDotNet.Direct2D1.Effects.HlslHelpers;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Converts two images from <c>float32</c> to <c>float16</c> and packs them into
/// one output image. The output image can be unpacked using the <see cref="UnpackFloat16Effect"/>
/// effect.
/// </summary>
public sealed class PackFloat32Effect : CustomEffect<PackFloat32Effect.Props>
{
    public PackFloat32Effect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Sets both inputs and both modes through Props. If no modes are given, each is rounded with
    /// Floor.
    /// </summary>
    public PackFloat32Effect(
        IDeviceEffectFactory factory,
        IDeviceImage inputLow,
        IDeviceImage inputHigh,
        PackFloat32Mode modeLow = PackFloat32Mode.Floor,
        PackFloat32Mode modeHigh = PackFloat32Mode.Floor)
        : this(factory)
    {
        Properties.InputLow.Set(inputLow);
        Properties.InputHigh.Set(inputHigh);
        Properties.ModeLow.SetValue(modeLow);
        Properties.ModeHigh.SetValue(modeHigh);
    }

    /// <summary>
    /// Takes the same arguments with each mode placed next to its input, and forwards them in the
    /// other order to the overload above.
    /// </summary>
    public PackFloat32Effect(
        IDeviceEffectFactory factory,
        IDeviceImage inputLow,
        PackFloat32Mode modeLow,
        IDeviceImage inputHigh,
        PackFloat32Mode modeHigh)
        : this(factory,
            inputLow,
            inputHigh,
            modeLow,
            modeHigh)
    {
    }
    
    /// <summary>
    /// Exposes the inputs and the modes by index. Input indices and property indices are separate
    /// numberings, so ModeLow and InputLow both use index 0 without clashing.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Pack Float32";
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
            return "Converts two images from float32 to float16 and packs them into one output image. The output image can be unpacked using the Unpack Float16 effect.";
        }

        /// <summary>
        /// Input 0 is what the shaders read with D2D.GetInput(0), and it is always packed as the
        /// first, low, value. Input 1 is packed second.
        /// </summary>
        public EffectInputAccessor InputLow => CreateInputAccessor(0);
        public EffectInputAccessor InputHigh => CreateInputAccessor(1);
        public EffectPropertyAccessor<PackFloat32Mode> ModeLow => CreateEnumPropertyAccessor<PackFloat32Mode>(0);
        public EffectPropertyAccessor<PackFloat32Mode> ModeHigh => CreateEnumPropertyAccessor<PackFloat32Mode>(1);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Sets both modes to Floor before calling the base, so an effect built with the
        /// factory-only constructor starts in Floor/Floor.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.ModeLow.SetValue(PackFloat32Mode.Floor);
            Properties.ModeHigh.SetValue(PackFloat32Mode.Floor);
            base.OnInitialize();
        }

        /// <summary>
        /// The shader is chosen again from the current modes on each prepare, so changing a mode
        /// takes effect on the next render. For example, ModeLow = Ceiling and ModeHigh = Floor
        /// selects CeilingFloorShader. A value that is neither Floor nor Ceiling throws
        /// InvalidEnumArgumentException, naming which of the two modes was bad.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var modeLow = Properties.ModeLow.GetValue();
            var modeHigh = Properties.ModeHigh.GetValue();

            // The cast on one arm gives the nested switch expressions the common type
            // ITransformNode. Without it, the four generic transform types have no shared type to
            // infer. The local is disposed when the method returns, after it has been passed to
            // the graph.
            using var transform = modeLow switch
            {
                PackFloat32Mode.Floor => modeHigh switch
                {
                    PackFloat32Mode.Floor => new PixelShaderTransform<FloorFloorShader>(EffectContext),
                    PackFloat32Mode.Ceiling => new PixelShaderTransform<FloorCeilingShader>(EffectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(modeHigh, nameof(modeHigh))
                },
                PackFloat32Mode.Ceiling => modeHigh switch
                {
                    PackFloat32Mode.Floor => new PixelShaderTransform<CeilingFloorShader>(EffectContext),
                    PackFloat32Mode.Ceiling => (ITransformNode)new PixelShaderTransform<CeilingCeilingShader>(EffectContext),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(modeHigh, nameof(modeHigh))
                },
                _ => throw ExceptionUtil.InvalidEnumArgumentException(modeLow, nameof(modeLow))
            };
            
            // Replaces whatever node the graph held before, so the graph contains exactly this one
            // shader.
            TransformGraph.SetSingleTransformNode(transform);
            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]

    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]

    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FloorFloorShader
        : IPixelShader<FloorFloorShader>
    {
        static IPixelShaderTransformImpl IPixelShader<FloorFloorShader>.CreateTransform(in FloorFloorShader shader)
        {
            return new PackTransform();
        }

        /// <summary>
        /// The point filter and trivial sampling declared in the attributes make each input be read
        /// at exactly the output pixel, with no interpolation. Floor rounding is applied to both
        /// values before packing.
        /// </summary>
        public Float4 Execute()
        {
            var valuesLow = D2D.GetInput(0);
            var valuesHigh = D2D.GetInput(1);

            return Pack2xFloat16IntoFloat32(Float32ToFloat16Floor(valuesLow), Float32ToFloat16Floor(valuesHigh));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]

    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]

    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FloorCeilingShader
        : IPixelShader<FloorCeilingShader>
    {
        static IPixelShaderTransformImpl IPixelShader<FloorCeilingShader>.CreateTransform(in FloorCeilingShader shader)
        {
            return new PackTransform();
        }

        /// <summary>
        /// Only the high input's rounding differs from FloorFloorShader: it uses ceiling while the
        /// low input uses floor.
        /// </summary>
        public Float4 Execute()
        {
            var valuesLow = D2D.GetInput(0);
            var valuesHigh = D2D.GetInput(1);

            return Pack2xFloat16IntoFloat32(Float32ToFloat16Floor(valuesLow), Float32ToFloat16Ceiling(valuesHigh));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]

    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]

    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CeilingFloorShader
        : IPixelShader<CeilingFloorShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CeilingFloorShader>.CreateTransform(in CeilingFloorShader shader)
        {
            return new PackTransform();
        }

        /// <summary>
        /// The mirror of FloorCeilingShader: the low input is rounded up and the high input is
        /// rounded down.
        /// </summary>
        public Float4 Execute()
        {
            var valuesLow = D2D.GetInput(0);
            var valuesHigh = D2D.GetInput(1);

            return Pack2xFloat16IntoFloat32(Float32ToFloat16Ceiling(valuesLow), Float32ToFloat16Floor(valuesHigh));
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]

    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]

    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CeilingCeilingShader
        : IPixelShader<CeilingCeilingShader>
    {
        static IPixelShaderTransformImpl IPixelShader<CeilingCeilingShader>.CreateTransform(in CeilingCeilingShader shader)
        {
            return new PackTransform();
        }

        /// <summary>
        /// Both inputs are rounded up before packing.
        /// </summary>
        public Float4 Execute()
        {
            var valuesLow = D2D.GetInput(0);
            var valuesHigh = D2D.GetInput(1);

            return Pack2xFloat16IntoFloat32(Float32ToFloat16Ceiling(valuesLow), Float32ToFloat16Ceiling(valuesHigh));
        }
    }

    /// <summary>
    /// Shared by all four shaders. None of them sample neighbouring pixels, so the rectangle
    /// mapping is the same whatever the rounding modes are.
    /// </summary>
    private sealed class PackTransform
        : RefTrackedObject,
          IPixelShaderTransformImpl
    {
        public PackTransform()
        {
        }
        
        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // The output covers the union of both input rectangles. For example, one input
            // covering x 0 to 100 and another covering x 50 to 150 give an output spanning x 0 to
            // 150.
            outputRect = RectInt32.Empty;
            for (int i = 0; i < inputRects.Length; i++)
            {
                outputRect = RectInt32.Union(outputRect, inputRects[i]);
            }

            // No part of the output is reported opaque. Every channel, alpha included, holds packed
            // values rather than coverage.
            outputOpaqueSubRect = RectInt32.Empty;
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            // A change in either input dirties exactly the same rectangle of the output, because
            // each output pixel depends only on the input pixels at its own position.
            invalidOutputRect = invalidInputRect;
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            // Each input is asked for exactly the requested output rectangle, with no extra
            // border, since the shaders read nothing outside the current pixel.
            inputRects.Fill(outputRect);
        }
    }
}
