using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ComputeSharp;

#pragma warning disable
namespace ComputeSharp.D2D1.Generated;

[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
internal static class ScreenShaderMarshaller
{
    // Private accessor methods
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "gridOrigin")]
    private static extern ref Float2 gridOrigin(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "subPixelOffset")]
    private static extern ref Float2 subPixelOffset(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "sourceMin")]
    private static extern ref Float2 sourceMin(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "sourceMax")]
    private static extern ref Float2 sourceMax(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "cellSize")]
    private static extern ref float cellSize(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "invCellSize")]
    private static extern ref float invCellSize(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "sinAngle")]
    private static extern ref float sinAngle(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "cosAngle")]
    private static extern ref float cosAngle(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "inkMask")]
    private static extern ref Float4 inkMask(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "pattern")]
    private static extern ref int pattern(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader value);

    // Implementations
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(in global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader shader, out HalftoneGridParams buffer)
    {
        buffer.gridOrigin = gridOrigin(in shader);
        buffer.subPixelOffset = subPixelOffset(in shader);
        buffer.sourceMin = sourceMin(in shader);
        buffer.sourceMax = sourceMax(in shader);
        buffer.cellSize = cellSize(in shader);
        buffer.invCellSize = invCellSize(in shader);
        buffer.sinAngle = sinAngle(in shader);
        buffer.cosAngle = cosAngle(in shader);
        buffer.inkMask = inkMask(in shader);
        buffer.pattern = pattern(in shader);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader ToManaged(in HalftoneGridParams buffer)
    {
        global::PaintDotNet.Effects.Gpu.PdnHalftoneEffect.ScreenShader result;

        Unsafe.SkipInit(out result);

        gridOrigin(in result) = buffer.gridOrigin;
        subPixelOffset(in result) = buffer.subPixelOffset;
        sourceMin(in result) = buffer.sourceMin;
        sourceMax(in result) = buffer.sourceMax;
        cellSize(in result) = buffer.cellSize;
        invCellSize(in result) = buffer.invCellSize;
        sinAngle(in result) = buffer.sinAngle;
        cosAngle(in result) = buffer.cosAngle;
        inkMask(in result) = buffer.inkMask;
        pattern(in result) = buffer.pattern;

        return result;
    }
}

#pragma warning restore
