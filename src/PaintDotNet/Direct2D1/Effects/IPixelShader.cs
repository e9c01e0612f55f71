namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// The non-generic side of <see cref="IPixelShader{TDerived}"/>: marks a custom pixel shader
    /// without naming its type.
    /// </summary>
    internal interface IPixelShader
    {
    }
}
