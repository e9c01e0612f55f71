using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using NearestNeighborUpLinearDownDrawTransform = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.NearestNeighborUpLinearDownDrawTransform;
using BaseDrawTransform = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform;

#pragma warning disable IL3000 // Avoid accessing Assembly file path when publishing as a single file
#pragma warning disable CS0649 // Field will never be assigned to
#pragma warning disable CS0169 // The field is never used
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace ComputeSharp.D2D1.Generated;

/// <inheritdoc cref="NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader"/>
[GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[ExcludeFromCodeCoverage]
[DebuggerNonUserCode]
internal static class MatrixSoftBorderShaderMarshaller2
{
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseDrawTransform.SoftBorderConstants borderConstants(this in NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseDrawTransform.BaseBorderConstants baseConstants(this in BaseDrawTransform.SoftBorderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Int4 inputRectLTRB(this in BaseDrawTransform.BaseBorderConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseDrawTransform.MatrixConstants transformConstants(this in NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 matrixRow1(this in BaseDrawTransform.MatrixConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 matrixRow2(this in BaseDrawTransform.MatrixConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 matrixRow3(this in BaseDrawTransform.MatrixConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseDrawTransform.NearestNeighborUpLinearDownConstants linearDownConstants(this in NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 invScaleUp(this in BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 negHalfInvScaleUp(this in BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 scaleUpMinusOne(this in BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Float2 oneAndHalfMinusScaleUp(this in BaseDrawTransform.NearestNeighborUpLinearDownConstants value);

    /// <summary>
    /// Copies the target interface from a given shader into <paramref name="buffer"/>.
    /// </summary>
    /// <param name="shader">The input shader instance.</param>
    /// <param name="buffer">The resulting buffer with the fields from <paramref name="shader"/>.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(in NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader shader, out MatrixLinearDownConstants buffer)
    {
        buffer.borderConstants_baseConstants_inputRectLTRB = inputRectLTRB(in baseConstants(in borderConstants(in shader)));
        buffer.transformConstants_matrixRow1 = matrixRow1(in transformConstants(in shader));
        buffer.transformConstants_matrixRow2 = matrixRow2(in transformConstants(in shader));
        buffer.transformConstants_matrixRow3 = matrixRow3(in transformConstants(in shader));
        buffer.linearDownConstants_invScaleUp = invScaleUp(in linearDownConstants(in shader));
        buffer.linearDownConstants_negHalfInvScaleUp = negHalfInvScaleUp(in linearDownConstants(in shader));
        buffer.linearDownConstants_scaleUpMinusOne = scaleUpMinusOne(in linearDownConstants(in shader));
        buffer.linearDownConstants_oneAndHalfMinusScaleUp = oneAndHalfMinusScaleUp(in linearDownConstants(in shader));
    }

    /// <summary>
    /// Creates a shader instance with the fields copied from a given buffer.
    /// </summary>
    /// <param name="buffer">The input buffer to copy values from.</param>
    /// <returns>The resulting shader instance with the values from <paramref name="buffer"/>.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader ToManaged(in MatrixLinearDownConstants buffer)
    {
        NearestNeighborUpLinearDownDrawTransform.MatrixSoftBorderShader shader;
        Unsafe.SkipInit(out shader);
        inputRectLTRB(in baseConstants(in borderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectLTRB;
        matrixRow1(in transformConstants(in shader)) = buffer.transformConstants_matrixRow1;
        matrixRow2(in transformConstants(in shader)) = buffer.transformConstants_matrixRow2;
        matrixRow3(in transformConstants(in shader)) = buffer.transformConstants_matrixRow3;
        invScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_invScaleUp;
        negHalfInvScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_negHalfInvScaleUp;
        scaleUpMinusOne(in linearDownConstants(in shader)) = buffer.linearDownConstants_scaleUpMinusOne;
        oneAndHalfMinusScaleUp(in linearDownConstants(in shader)) = buffer.linearDownConstants_oneAndHalfMinusScaleUp;
        return shader;
    }
}
