namespace PaintDotNet.Direct3D11;

/// <summary>
/// What a stencil test does to the stencil buffer; values equal the native D3D11_STENCIL_OP.
/// </summary>
public enum D3D11StencilOp
{
    Keep = 1,
    Zero = 2,
    Replace = 3,
    IncrementSaturate = 4,
    DecrementSaturate = 5,
    Invert = 6,
    Increment = 7,
    Decrement = 8,
}
