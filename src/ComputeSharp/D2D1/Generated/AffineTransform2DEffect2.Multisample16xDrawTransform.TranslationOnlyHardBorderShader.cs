/*
 * Copies constant values between a shader struct whose fields sit in nested structs and a flat
 * buffer struct with one field per value, in both directions. The extern accessors give ref access
 * to each private field by name, and they chain from the outer shader struct inward. FromManaged
 * reads through the chains into the buffer, and ToManaged writes the buffer back through the same
 * chains into a new shader. Each direction moves the same 19 values, and each buffer field name
 * spells out its path, joined by underscores. No state is kept between calls, and the two methods
 * can be called in any order.
 */
using System.Runtime.CompilerServices;
using TranslationOnlyHardBorderShader = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.Multisample16xDrawTransform.TranslationOnlyHardBorderShader;
using HardBorderNoRotationConstants = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.HardBorderNoRotationConstants;
using BaseHardBorderConstants = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseHardBorderConstants;
using BaseBorderConstants = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.BaseBorderConstants;
using TranslationOnlyConstants = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.TranslationOnlyConstants;
using Multisample16xConstants = PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform.Multisample16xConstants;

namespace ComputeSharp.D2D1.Generated;

/// <summary>
/// Copies the constant values of the translation-only hard border shader to and from its constant buffer.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ComputeSharp.D2D1.D2DPixelShaderDescriptorGenerator", "3.2.0.0")]
[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ShaderBufferMarshaller3
{
    /// <summary>
    /// UnsafeAccessor binds this extern method at runtime to the instance field with the same name
    /// on the type of the this parameter, here borderConstants. If that field is renamed, the first
    /// call throws MissingFieldException instead of failing at compile time.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref HardBorderNoRotationConstants borderConstants(this in TranslationOnlyHardBorderShader value);
    /// <summary>
    /// Two overloads share the name baseConstants, because both nested structs have a field of that
    /// name; the receiver type picks which field is bound.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseHardBorderConstants baseConstants(this in HardBorderNoRotationConstants value);
    /// <summary>
    /// A parameter marked in is read-only, but the returned ref is writable, which is what lets
    /// ToManaged assign through these accessors.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref BaseBorderConstants baseConstants(this in BaseHardBorderConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Int4 inputRectLTRB(this in BaseBorderConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float4 inputRectHardClampLTRB(this in BaseHardBorderConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref TranslationOnlyConstants transformConstants(this in TranslationOnlyHardBorderShader value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset(this in TranslationOnlyConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref Multisample16xConstants multisample16xConstants(this in TranslationOnlyHardBorderShader value);
    /// <summary>
    /// The sixteen offsetN accessors all read Float2 fields of Multisample16xConstants, and each
    /// index is matched to the buffer field with the same number.
    /// </summary>
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset0(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset1(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset2(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset3(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset4(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset5(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset6(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset7(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset8(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset9(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset10(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset11(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset12(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset13(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset14(this in Multisample16xConstants value);
    [UnsafeAccessor(UnsafeAccessorKind.Field)]
    private static extern ref ComputeSharp.Float2 offset15(this in Multisample16xConstants value);

    /// <summary>
    /// The buffer is an out parameter, so each of its fields must be assigned here before the
    /// method returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static void FromManaged(
        in TranslationOnlyHardBorderShader shader,
        out HardClampOffset16xConstants buffer)
    {
        // The chain reads from the inside out: borderConstants of the shader, then baseConstants
        // of HardBorderNoRotationConstants, then baseConstants of BaseHardBorderConstants, and
        // finally inputRectLTRB of BaseBorderConstants.
        buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB = inputRectLTRB(in baseConstants(in baseConstants(in borderConstants(in shader))));
        // This field lives one level up, on BaseHardBorderConstants, so its chain has one
        // baseConstants call fewer than the line above.
        buffer.borderConstants_baseConstants_inputRectHardClampLTRB = inputRectHardClampLTRB(in baseConstants(in borderConstants(in shader)));
        buffer.transformConstants_offset = offset(in transformConstants(in shader));
        // The offsets are copied one per line from offset0 to offset15, and each index goes to the
        // buffer field with the same index.
        buffer.multisample16xConstants_offset0 = offset0(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset1 = offset1(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset2 = offset2(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset3 = offset3(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset4 = offset4(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset5 = offset5(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset6 = offset6(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset7 = offset7(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset8 = offset8(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset9 = offset9(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset10 = offset10(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset11 = offset11(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset12 = offset12(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset13 = offset13(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset14 = offset14(in multisample16xConstants(in shader));
        buffer.multisample16xConstants_offset15 = offset15(in multisample16xConstants(in shader));
    }

    /// <summary>
    /// Reverses FromManaged, using the same accessor chains with the buffer as the source.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [SkipLocalsInit]
    public static TranslationOnlyHardBorderShader ToManaged(in HardClampOffset16xConstants buffer)
    {
        TranslationOnlyHardBorderShader shader;
        // SkipInit leaves the shader's memory unzeroed, so its contents come only from the writes
        // below. Any shader field that is not written here would be returned holding undefined
        // contents.
        Unsafe.SkipInit(out shader);

        // The shader local is passed by reference through each accessor, so the assignment lands
        // in that local's nested field and not in a copy.
        inputRectLTRB(in baseConstants(in baseConstants(in borderConstants(in shader)))) = buffer.borderConstants_baseConstants_baseConstants_inputRectLTRB;
        inputRectHardClampLTRB(in baseConstants(in borderConstants(in shader))) = buffer.borderConstants_baseConstants_inputRectHardClampLTRB;
        offset(in transformConstants(in shader)) = buffer.transformConstants_offset;
        // The sixteen offsets are written back with the same index pairing used in FromManaged.
        offset0(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset0;
        offset1(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset1;
        offset2(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset2;
        offset3(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset3;
        offset4(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset4;
        offset5(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset5;
        offset6(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset6;
        offset7(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset7;
        offset8(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset8;
        offset9(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset9;
        offset10(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset10;
        offset11(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset11;
        offset12(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset12;
        offset13(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset13;
        offset14(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset14;
        offset15(in multisample16xConstants(in shader)) = buffer.multisample16xConstants_offset15;

        // Returns the filled struct by value.
        return shader;
    }
}
