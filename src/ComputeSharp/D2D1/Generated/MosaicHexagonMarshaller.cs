using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
#pragma warning disable CS0162, CS0219, CS9074

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// A type with buffer fields matching the resource types for shader <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/>.
/// </summary>
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
internal static class MosaicHexagonMarshaller
{
    /// <summary>
    /// Creates an <see cref="TileCenterConstants"/> instance from a given <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/> value.
    /// </summary>
    /// <param name="shader">The input <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/> value.</param>
    /// <param name="buffer">The resulting <see cref="TileCenterConstants"/> value.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(in global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader shader, out TileCenterConstants buffer)
    {
        buffer.constants_groutColor = groutColor(in constants(in shader));
        buffer.constants_lightDirection = lightDirection(in constants(in shader));
        buffer.constants_tileSize = tileSize(in constants(in shader));
        buffer.constants_invTileSize = invTileSize(in constants(in shader));
        buffer.constants_center = center(in constants(in shader));
        buffer.constants_groutHalfWidth = groutHalfWidth(in constants(in shader));
        buffer.constants_groutInner = groutInner(in constants(in shader));
        buffer.constants_groutOuter = groutOuter(in constants(in shader));
        buffer.constants_bevelRamp = bevelRamp(in constants(in shader));
        buffer.constants_reliefGain = reliefGain(in constants(in shader));
        buffer.constants_bevelDepth = bevelDepth(in constants(in shader));
        buffer.constants_jitterAmount = jitterAmount(in constants(in shader));
        buffer.constants_lightnessJitter = lightnessJitter(in constants(in shader));
        buffer.constants_seed = seed(in constants(in shader));
    }

    /// <summary>
    /// Converts a given <see cref="TileCenterConstants"/> value back to a <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/> instance.
    /// </summary>
    /// <param name="buffer">The <see cref="TileCenterConstants"/> value to convert.</param>
    /// <returns>The resulting managed <see cref="global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader"/> instance.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader ToManaged(in TileCenterConstants buffer)
    {
        global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader shader;
        Unsafe.SkipInit(out shader);
        groutColor(in constants(in shader)) = buffer.constants_groutColor;
        lightDirection(in constants(in shader)) = buffer.constants_lightDirection;
        tileSize(in constants(in shader)) = buffer.constants_tileSize;
        invTileSize(in constants(in shader)) = buffer.constants_invTileSize;
        center(in constants(in shader)) = buffer.constants_center;
        groutHalfWidth(in constants(in shader)) = buffer.constants_groutHalfWidth;
        groutInner(in constants(in shader)) = buffer.constants_groutInner;
        groutOuter(in constants(in shader)) = buffer.constants_groutOuter;
        bevelRamp(in constants(in shader)) = buffer.constants_bevelRamp;
        reliefGain(in constants(in shader)) = buffer.constants_reliefGain;
        bevelDepth(in constants(in shader)) = buffer.constants_bevelDepth;
        jitterAmount(in constants(in shader)) = buffer.constants_jitterAmount;
        lightnessJitter(in constants(in shader)) = buffer.constants_lightnessJitter;
        seed(in constants(in shader)) = buffer.constants_seed;
        return shader;
    }

    /// <summary>Gets the reference to <c>constants</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants constants(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.MosaicHexagonShader value);

    /// <summary>Gets the reference to <c>groutColor</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref Float3 groutColor(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>lightDirection</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref Float3 lightDirection(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>tileSize</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float tileSize(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>invTileSize</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float invTileSize(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>center</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref Float2 center(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>groutHalfWidth</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float groutHalfWidth(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>groutInner</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float groutInner(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>groutOuter</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float groutOuter(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>bevelRamp</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float bevelRamp(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>reliefGain</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float reliefGain(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>bevelDepth</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float bevelDepth(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>jitterAmount</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float jitterAmount(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>lightnessJitter</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref float lightnessJitter(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);

    /// <summary>Gets the reference to <c>seed</c>.</summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    static extern ref uint seed(in this global::PaintDotNet.Effects.Gpu.PdnMosaicEffect.ShaderConstants value);
}
