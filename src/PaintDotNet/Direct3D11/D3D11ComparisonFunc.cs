namespace PaintDotNet.Direct3D11;

/// <summary>
/// How a sampled or depth value is compared with the existing one; values equal the native D3D11_COMPARISON_FUNC.
/// </summary>
public enum D3D11ComparisonFunc
{
    Never = 1,
    Less = 2,
    Equal = 3,
    LessEqual = 4,
    Greater = 5,
    NotEqual = 6,
    GreaterEqual = 7,
    Always = 8,
}
