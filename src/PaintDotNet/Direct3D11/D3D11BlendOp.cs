namespace PaintDotNet.Direct3D11;

/// <summary>
/// How the two blend terms are combined; values equal the native D3D11_BLEND_OP.
/// </summary>
public enum D3D11BlendOp
{
    Add = 1,
    Subtract = 2,
    ReverseSubtract = 3,
    Min = 4,
    Max = 5,
}
