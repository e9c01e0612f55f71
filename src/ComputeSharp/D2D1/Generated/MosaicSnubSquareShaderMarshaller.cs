using System.Runtime.CompilerServices;
using PaintDotNet.Effects.Gpu;

namespace ComputeSharp.D2D1.Generated;

[System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class MosaicSnubSquareShaderMarshaller
{
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref PdnMosaicEffect.ShaderConstants constants(
        this in PdnMosaicEffect.MosaicSnubSquareShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref global::ComputeSharp.Float3 groutColor(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref global::ComputeSharp.Float3 lightDirection(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float tileSize(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float invTileSize(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref global::ComputeSharp.Float2 center(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float groutHalfWidth(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float groutInner(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float groutOuter(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float bevelRamp(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float reliefGain(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float bevelDepth(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float jitterAmount(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref float lightnessJitter(
        this in PdnMosaicEffect.ShaderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref uint seed(
        this in PdnMosaicEffect.ShaderConstants value);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(in PdnMosaicEffect.MosaicSnubSquareShader shader, out TileFacetConstants buffer)
    {
        buffer.constants_groutColor = constants(in shader).groutColor();
        buffer.constants_lightDirection = constants(in shader).lightDirection();
        buffer.constants_tileSize = constants(in shader).tileSize();
        buffer.constants_invTileSize = constants(in shader).invTileSize();
        buffer.constants_center = constants(in shader).center();
        buffer.constants_groutHalfWidth = constants(in shader).groutHalfWidth();
        buffer.constants_groutInner = constants(in shader).groutInner();
        buffer.constants_groutOuter = constants(in shader).groutOuter();
        buffer.constants_bevelRamp = constants(in shader).bevelRamp();
        buffer.constants_reliefGain = constants(in shader).reliefGain();
        buffer.constants_bevelDepth = constants(in shader).bevelDepth();
        buffer.constants_jitterAmount = constants(in shader).jitterAmount();
        buffer.constants_lightnessJitter = constants(in shader).lightnessJitter();
        buffer.constants_seed = constants(in shader).seed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static PdnMosaicEffect.MosaicSnubSquareShader ToManaged(in TileFacetConstants buffer)
    {
        Unsafe.SkipInit(out PdnMosaicEffect.MosaicSnubSquareShader value);

        constants(in value).groutColor() = buffer.constants_groutColor;
        constants(in value).lightDirection() = buffer.constants_lightDirection;
        constants(in value).tileSize() = buffer.constants_tileSize;
        constants(in value).invTileSize() = buffer.constants_invTileSize;
        constants(in value).center() = buffer.constants_center;
        constants(in value).groutHalfWidth() = buffer.constants_groutHalfWidth;
        constants(in value).groutInner() = buffer.constants_groutInner;
        constants(in value).groutOuter() = buffer.constants_groutOuter;
        constants(in value).bevelRamp() = buffer.constants_bevelRamp;
        constants(in value).reliefGain() = buffer.constants_reliefGain;
        constants(in value).bevelDepth() = buffer.constants_bevelDepth;
        constants(in value).jitterAmount() = buffer.constants_jitterAmount;
        constants(in value).lightnessJitter() = buffer.constants_lightnessJitter;
        constants(in value).seed() = buffer.constants_seed;

        return value;
    }
}
