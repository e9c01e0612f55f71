using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform : HlslTransform
{
    /// <summary>
    /// A pixel shader for <see cref="Atan2InputValueShader"/>.
    /// </summary>
    unsafe internal readonly partial struct Atan2InputValueShader : HlslTransform.IValue2Shader<HlslBinaryFunctionTransform.Atan2InputValueShader>, IPixelShader<Atan2InputValueShader>, IPixelShader, ID2D1PixelShader, ID2D1PixelShaderDescriptor<Atan2InputValueShader>
    {
        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static global::System.ReadOnlyMemory<D2D1ResourceTextureDescription> ID2D1PixelShaderDescriptor<Atan2InputValueShader>.ResourceTextureDescriptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1PixelOptions ID2D1PixelShaderDescriptor<Atan2InputValueShader>.PixelOptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1BufferPrecision ID2D1PixelShaderDescriptor<Atan2InputValueShader>.BufferPrecision => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1ChannelDepth ID2D1PixelShaderDescriptor<Atan2InputValueShader>.ChannelDepth => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1ShaderProfile ID2D1PixelShaderDescriptor<Atan2InputValueShader>.ShaderProfile => D2D1ShaderProfile.PixelShader50;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1CompileOptions ID2D1PixelShaderDescriptor<Atan2InputValueShader>.CompileOptions => unchecked((D2D1CompileOptions)0x80048008);

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2InputValueShader>.HlslSource =>
            """
            #define D2D_INPUT_COUNT 1
            #define D2D_INPUT0_SIMPLE

            #include "d2d1effecthelpers.hlsli"

            float4 value2;

            D2D_PS_ENTRY(Execute)
            {
                return atan2(D2DGetInput(0), value2);
            }
            """;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<byte> ID2D1PixelShaderDescriptor<Atan2InputValueShader>.HlslBytecode => (ReadOnlyMemory<byte>)global::ComputeSharp.D2D1.Generated.Atan2InputValueShaderBytecode.Instance.Memory;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        [SkipLocalsInit]
        static void ID2D1PixelShaderDescriptor<Atan2InputValueShader>.LoadConstantBuffer<TLoader>(in Atan2InputValueShader shader, ref TLoader loader)
        {
            global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle01 __cbuffer;
            Unsafe.SkipInit(out __cbuffer);
            NativeMemory.Clear(&__cbuffer, (nuint)sizeof(global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle01));
            global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle01Marshaller.FromManaged(in shader, out __cbuffer);

            loader.LoadConstantBuffer(new ReadOnlySpan<byte>(&__cbuffer, sizeof(global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle01)));
        }

        /// <summary>
        /// Creates an <see cref="Atan2InputValueShader"/> instance for the input pixel shader effect.
        /// </summary>
        /// <param name="effectImpl">A pointer to the resulting <see cref="global::TerraFX.Interop.Windows.ID2D1Effect"/> pointer to initialize.</param>
        /// <returns>The <see cref="global::TerraFX.Interop.Windows.HRESULT"/> for the operation.</returns>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int  CreateAtan2InputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<Atan2InputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// A pixel shader for <see cref="Atan2ValueInputShader"/>.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    unsafe internal readonly partial struct Atan2ValueInputShader : HlslTransform.IValue1Shader<HlslBinaryFunctionTransform.Atan2ValueInputShader>, IPixelShader<Atan2ValueInputShader>, IPixelShader, ID2D1PixelShader, ID2D1PixelShaderDescriptor<Atan2ValueInputShader>
    {
        private readonly Float4 value1;

        static Atan2ValueInputShader HlslTransform.IValue1Shader<Atan2ValueInputShader>.Create(Float4 value1)
        {
            return new Atan2ValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<Atan2ValueInputShader>.CreateTransform(in Atan2ValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<Atan2ValueInputShader>(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Atan2(value1, D2D.GetInput(0));
        }

        [GeneratedCode("AutoConstructor", "5.0.0.0")]
        public Atan2ValueInputShader(Float4 value1)
        {
            this.value1 = value1;
        }

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.EffectDisplayName => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.EffectDescription => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.EffectCategory => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.EffectAuthor => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.ConstantBufferSize => 16;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.InputCount => 1;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.ResourceTextureCount => 0;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<D2D1PixelShaderInputType> ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.InputTypes => (ReadOnlyMemory<D2D1PixelShaderInputType>)global::ComputeSharp.D2D1.Generated.Atan2ValueInputShaderInputTypes.Instance.Memory;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<D2D1InputDescription> ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.InputDescriptions => (ReadOnlyMemory<D2D1InputDescription>)global::ComputeSharp.D2D1.Generated.Atan2ValueInputShaderInputDescriptions.InputDescriptions;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static global::System.ReadOnlyMemory<D2D1ResourceTextureDescription> ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.ResourceTextureDescriptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1PixelOptions ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.PixelOptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1BufferPrecision ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.BufferPrecision => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1ChannelDepth ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.ChannelDepth => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1ShaderProfile ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.ShaderProfile => D2D1ShaderProfile.PixelShader50;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1CompileOptions ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.CompileOptions => unchecked((D2D1CompileOptions)0x80048008);

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.HlslSource =>
            """
            #define D2D_INPUT_COUNT 1
            #define D2D_INPUT0_SIMPLE

            #include "d2d1effecthelpers.hlsli"

            float4 value1;

            D2D_PS_ENTRY(Execute)
            {
                return atan2(value1, D2DGetInput(0));
            }
            """;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<byte> ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.HlslBytecode => (ReadOnlyMemory<byte>)global::ComputeSharp.D2D1.Generated.Atan2ValueInputShaderBytecode.Instance.Memory;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        [SkipLocalsInit]
        static void ID2D1PixelShaderDescriptor<Atan2ValueInputShader>.LoadConstantBuffer<TLoader>(in Atan2ValueInputShader shader, ref TLoader loader)
        {
            global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle02 __cbuffer;
            Unsafe.SkipInit(out __cbuffer);
            NativeMemory.Clear(&__cbuffer, (nuint)sizeof(global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle02));
            global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle02Marshaller.FromManaged(in shader, out __cbuffer);

            loader.LoadConstantBuffer(new ReadOnlySpan<byte>(&__cbuffer, sizeof(global::ComputeSharp.D2D1.Generated.ShaderConstantsSingle02)));
        }

        /// <summary>
        /// Creates an <see cref="Atan2ValueInputShader"/> instance for the input pixel shader effect.
        /// </summary>
        /// <param name="effectImpl">A pointer to the resulting <see cref="global::TerraFX.Interop.Windows.ID2D1Effect"/> pointer to initialize.</param>
        /// <returns>The <see cref="global::TerraFX.Interop.Windows.HRESULT"/> for the operation.</returns>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int  CreateAtan2ValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<Atan2ValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// A pixel shader for <see cref="Atan2ValueValueShader"/>.
    /// </summary>
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    unsafe internal readonly partial struct Atan2ValueValueShader : HlslTransform.IValue1Value2Shader<HlslBinaryFunctionTransform.Atan2ValueValueShader>, IPixelShader<Atan2ValueValueShader>, IPixelShader, ID2D1PixelShader, ID2D1PixelShaderDescriptor<Atan2ValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static Atan2ValueValueShader HlslTransform.IValue1Value2Shader<Atan2ValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new Atan2ValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<Atan2ValueValueShader>.CreateTransform(in Atan2ValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<Atan2ValueValueShader>(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Atan2(value1, value2);
        }

        [GeneratedCode("AutoConstructor", "5.0.0.0")]
        public Atan2ValueValueShader(Float4 value1, Float4 value2)
        {
            this.value1 = value1;
            this.value2 = value2;
        }

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.EffectDisplayName => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.EffectDescription => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.EffectCategory => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static string ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.EffectAuthor => null;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.ConstantBufferSize => 32;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.InputCount => 0;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static int ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.ResourceTextureCount => 0;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<D2D1PixelShaderInputType> ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.InputTypes => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static ReadOnlyMemory<D2D1InputDescription> ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.InputDescriptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static global::System.ReadOnlyMemory<D2D1ResourceTextureDescription> ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.ResourceTextureDescriptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1PixelOptions ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.PixelOptions => default;

        /// <inheritdoc/>
        [GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0"), DebuggerNonUserCode, ExcludeFromCodeCoverage]
        static D2D1BufferPrecision ID2D1PixelShaderDescriptor<Atan2ValueValueShader>.BufferPrecision => default;
    }
}
