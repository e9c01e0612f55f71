namespace PaintDotNet.Direct3D11;

/// <summary>
/// A blend factor of the output merger; values equal the native D3D11_BLEND.
/// </summary>
public enum D3D11Blend
{
    Zero = 1,
    One = 2,
    SourceColor = 3,
    InverseSourceColor = 4,
    SourceAlpha = 5,
    InverseSourceAlpha = 6,
    DestinationAlpha = 7,
    InverseDestinationAlpha = 8,
    DestinationColor = 9,
    InverseDestinationColor = 10,
    SourceAlphaSaturate = 11,
    BlendFactor = 14,
    InverseBlendFactor = 15,
    Source1Color = 16,
    InverseSource1Color = 17,
    Source1Alpha = 18,
    InverseSource1Alpha = 19,
}
