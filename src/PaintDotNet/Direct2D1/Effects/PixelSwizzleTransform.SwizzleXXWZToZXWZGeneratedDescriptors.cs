/*
 * Defines three Direct2D pixel shaders, each reading one input image and returning its four
 * channels in a fixed new order: XXWZ, YXWZ and ZXWZ. Each struct has no fields, so it carries no
 * per-draw state and its constant buffer is empty. Execute states the swizzle in C#, while
 * HlslSource and HlslBytecode hold the shader text and compiled bytes that the descriptor hands
 * out; editing one of these does not update the others. The first two structs also supply a
 * transform through PixelShaderTransforms.CreateDefault and a native entry point that forwards to
 * D2D1PixelShaderEffect.CreateEffectUnsafe.
 */
using System;
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    #pragma warning disable IDE0060

    // Constant buffer layout:
    //
    // This shader doesn't declare a constant buffer and as such doesn't have one.
    //

    #pragma warning disable CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly struct SwizzleXXWZShader
        : IPixelShader<SwizzleXXWZShader>, global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<SwizzleXXWZShader>
    {
        /// <summary>
        /// Runs once per output pixel; since the struct has no fields, the result depends only on
        /// the sampled input pixel.
        /// </summary>
        public Float4 Execute()
        {
            // Reads input 0 at the current position and returns (x, x, w, z); an input of (0.1,
            // 0.2, 0.3, 0.4) gives (0.1, 0.1, 0.4, 0.3), so the second channel is dropped, the
            // first is duplicated and the last two swap places.
            return D2D.GetInput(0).XXWZ;
        }

        /// <summary>
        /// This metadata string and the three after it all return null, so the effect has no
        /// display name, description, category or author.
        /// </summary>
        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.EffectDisplayName => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.EffectDescription => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.EffectCategory => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.EffectAuthor => null;

        /// <summary>
        /// Zero matches the empty constant buffer: LoadConstantBuffer passes an empty span and
        /// CreateFromConstantBuffer ignores its data.
        /// </summary>
        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.ConstantBufferSize => 0;

        /// <summary>
        /// Must agree with D2DInputCount(1) and with the single GetInput(0) read in Execute; a
        /// second input would need all three changed together.
        /// </summary>
        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.InputCount => 1;

        /// <summary>
        /// No resource textures are used, so ResourceTextureDescriptions below returns default, an
        /// empty memory.
        /// </summary>
        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.ResourceTextureCount => 0;

        /// <summary>
        /// Input 0 is declared simple by D2DInputSimple(0), so it is only read at the output
        /// pixel's own position, never at an offset.
        /// </summary>
        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.InputTypes => global::ComputeSharp.D2D1.Generated.XXWZInputTypes.Instance.Memory;

        /// <summary>
        /// Carries the MinMagMipPoint filter from the attribute, meaning point sampling with no
        /// blending between neighbouring texels.
        /// </summary>
        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1InputDescription> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.InputDescriptions => global::ComputeSharp.D2D1.Generated.XXWZInputDescriptions.InputDescriptions;

        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1ResourceTextureDescription> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.ResourceTextureDescriptions => default;

        /// <summary>
        /// TrivialSampling tells Direct2D that each output pixel depends only on the input pixel at
        /// the same coordinate, which holds because Execute reads no other position.
        /// </summary>
        static global::ComputeSharp.D2D1.D2D1PixelOptions global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.PixelOptions => global::ComputeSharp.D2D1.D2D1PixelOptions.TrivialSampling;

        /// <summary>
        /// Unknown precision, together with Default channel depth below, leaves the intermediate
        /// buffer format to Direct2D rather than fixing one here.
        /// </summary>
        static global::ComputeSharp.D2D1.D2D1BufferPrecision global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.BufferPrecision => global::ComputeSharp.D2D1.D2D1BufferPrecision.Unknown;

        static global::ComputeSharp.D2D1.D2D1ChannelDepth global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.ChannelDepth => global::ComputeSharp.D2D1.D2D1ChannelDepth.Default;

        /// <summary>
        /// Declares pixel shader model 5.0 as the target profile.
        /// </summary>
        static global::ComputeSharp.D2D1.D2D1ShaderProfile global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.ShaderProfile => global::ComputeSharp.D2D1.D2D1ShaderProfile.PixelShader50;

        /// <summary>
        /// A fixed combined compile-option value; every shader in this file returns the same one.
        /// </summary>
        static global::ComputeSharp.D2D1.D2D1CompileOptions global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.CompileOptions => unchecked((global::ComputeSharp.D2D1.D2D1CompileOptions)(-2147188728));

        /// <summary>
        /// HLSL counterpart of Execute; its .xxwz swizzle has to match the C# body, because editing
        /// Execute rewrites neither this string nor the bytecode below.
        /// </summary>
        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.HlslSource => "#define D2D_INPUT_COUNT 1\n#define D2D_INPUT0_SIMPLE\n\n#include \"d2d1effecthelpers.hlsli\"\n\nD2D_PS_ENTRY(Execute)\n{\n    return D2DGetInput(0).xxwz;\n}";

        /// <summary>
        /// Returns precompiled shader bytes held by a shared instance; nothing here rebuilds them
        /// from HlslSource.
        /// </summary>
        static global::System.ReadOnlyMemory<byte> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.HlslBytecode => global::ComputeSharp.D2D1.Generated.XXWZBytecode.Instance.Memory;

        /// <summary>
        /// There are no fields to restore, so the incoming bytes are never read and the default
        /// instance comes back whatever the span's length.
        /// </summary>
        static unsafe PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.CreateFromConstantBuffer(global::System.ReadOnlySpan<byte> data)
        {
            return default;
        }

        /// <summary>
        /// Hands the loader an empty span, consistent with a ConstantBufferSize of 0.
        /// </summary>
        static unsafe void global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.LoadConstantBuffer<TLoader>(in PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader shader, ref TLoader loader)
        {
            loader.LoadConstantBuffer(default(global::System.ReadOnlySpan<byte>));
        }

        /// <summary>
        /// Delegates to the default pixel-shader transform, passing the shader by in-reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader>.CreateTransform(in PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleXXWZShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Native entry point: UnmanagedCallersOnly means it is reached only through a stdcall
        /// function pointer, not by a managed call; it forwards the output pointer to
        /// CreateEffectUnsafe and returns that method's int result unchanged.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateXXWZEffect(void* * effectImpl) =>
            global::ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXWZShader>(effectImpl);
    }

    #pragma warning restore CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006


    #pragma warning disable IDE0060

    // Constant buffer layout:
    //
    // This shader doesn't declare a constant buffer and as such doesn't have one.
    //

    #pragma warning disable CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly struct SwizzleYXWZShader
        : IPixelShader<SwizzleYXWZShader>, global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<SwizzleYXWZShader>
    {
        /// <summary>
        /// Same shape as the XXWZ shader; only the channel order differs.
        /// </summary>
        public Float4 Execute()
        {
            // Returns (y, x, w, z): the input (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.4, 0.3),
            // swapping the first pair and the last pair, so no channel is lost.
            return D2D.GetInput(0).YXWZ;
        }

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.EffectDisplayName => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.EffectDescription => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.EffectCategory => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.EffectAuthor => null;

        /// <summary>
        /// Zero, as no constant buffer exists; the loader receives an empty span and the incoming
        /// data is ignored.
        /// </summary>
        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.ConstantBufferSize => 0;

        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.InputCount => 1;

        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.ResourceTextureCount => 0;

        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.InputTypes => global::ComputeSharp.D2D1.Generated.YXWZInputTypes.Instance.Memory;

        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1InputDescription> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.InputDescriptions => global::ComputeSharp.D2D1.Generated.YXWZInputDescriptions.InputDescriptions;

        static global::System.ReadOnlyMemory<global::ComputeSharp.D2D1.Interop.D2D1ResourceTextureDescription> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.ResourceTextureDescriptions => default;

        static global::ComputeSharp.D2D1.D2D1PixelOptions global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.PixelOptions => global::ComputeSharp.D2D1.D2D1PixelOptions.TrivialSampling;

        static global::ComputeSharp.D2D1.D2D1BufferPrecision global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.BufferPrecision => global::ComputeSharp.D2D1.D2D1BufferPrecision.Unknown;

        static global::ComputeSharp.D2D1.D2D1ChannelDepth global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.ChannelDepth => global::ComputeSharp.D2D1.D2D1ChannelDepth.Default;

        static global::ComputeSharp.D2D1.D2D1ShaderProfile global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.ShaderProfile => global::ComputeSharp.D2D1.D2D1ShaderProfile.PixelShader50;

        static global::ComputeSharp.D2D1.D2D1CompileOptions global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.CompileOptions => unchecked((global::ComputeSharp.D2D1.D2D1CompileOptions)(-2147188728));

        /// <summary>
        /// The .yxwz swizzle here must stay in step with Execute and with the bytecode from
        /// YXWZBytecode.
        /// </summary>
        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.HlslSource => "#define D2D_INPUT_COUNT 1\n#define D2D_INPUT0_SIMPLE\n\n#include \"d2d1effecthelpers.hlsli\"\n\nD2D_PS_ENTRY(Execute)\n{\n    return D2DGetInput(0).yxwz;\n}";

        static global::System.ReadOnlyMemory<byte> global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.HlslBytecode => global::ComputeSharp.D2D1.Generated.YXWZBytecode.Instance.Memory;

        static unsafe PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.CreateFromConstantBuffer(global::System.ReadOnlySpan<byte> data)
        {
            // Ignores the data for the same reason as the XXWZ shader: no fields to fill.
            return default;
        }

        static unsafe void global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.LoadConstantBuffer<TLoader>(in PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader shader, ref TLoader loader)
        {
            loader.LoadConstantBuffer(default(global::System.ReadOnlySpan<byte>));
        }

        static IPixelShaderTransformImpl IPixelShader<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader>.CreateTransform(in PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleYXWZShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Stdcall native entry for this shader type, forwarding to CreateEffectUnsafe with
        /// SwizzleYXWZShader as the type argument.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateYXWZEffect(void* * effectImpl) =>
            global::ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXWZShader>(effectImpl);
    }

    #pragma warning restore CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006


    #pragma warning disable IDE0060

    // Constant buffer layout:
    //
    // This shader doesn't declare a constant buffer and as such doesn't have one.
    //

    #pragma warning disable CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWZShader
        : IPixelShader<SwizzleZXWZShader>, global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<SwizzleZXWZShader>
    {
        /// <summary>
        /// Single-input, point-sampled swizzle like the two structs above.
        /// </summary>
        public Float4 Execute()
        {
            // Returns (z, x, w, z): the input (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.4, 0.3),
            // so y is dropped and z appears in both the first and last slots.
            return D2D.GetInput(0).ZXWZ;
        }

        /// <summary>
        /// Null, as for the other shaders, so no display name is supplied.
        /// </summary>
        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleZXWZShader>.EffectDisplayName => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleZXWZShader>.EffectDescription => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleZXWZShader>.EffectCategory => null;

        static string global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleZXWZShader>.EffectAuthor => null;

        /// <summary>
        /// Zero, matching the absent constant buffer noted above this struct.
        /// </summary>
        static int global::ComputeSharp.D2D1.Descriptors.ID2D1PixelShaderDescriptor<PaintDotNet.Direct2D1.Effects.PixelSwizzleTransform.SwizzleZXWZShader>.ConstantBufferSize => 0;
    }

    #pragma warning restore CS8019, CS1570, CS1572, CS1573, CS1574, CS1584, CS1591, CS1658, IDE0005, IDE1006


    #pragma warning restore IDE0060
}
