namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Stands, in AffineTransform2DEffect2.11.cs, for the [AutoConstructor] that this fragment repeats on
/// LinearMultisample16xDrawTransform.MatrixHardBorderShader, whose other fragment (AffineTransform2DEffect2.10.cs)
/// already carries it: the attribute may stand only once on a partial type, and the constructor generator
/// acts on that one. It does nothing itself. PdnMosaicEffect.10.cs reads it so too, for the [AutoConstructor] of
/// PdnMosaicEffect.MosaicHexagonShader that PdnMosaicEffect.9.cs carries.
/// </summary>
[AttributeUsage(AttributeTargets.Struct, AllowMultiple = true)]
internal sealed class RepeatedAutoConstructorAttribute
    : Attribute
{
}
