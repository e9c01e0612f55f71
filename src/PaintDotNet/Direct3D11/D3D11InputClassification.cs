namespace PaintDotNet.Direct3D11;

/// <summary>
/// Whether an input element advances per vertex or per instance; values equal the native D3D11_INPUT_CLASSIFICATION.
/// </summary>
public enum D3D11InputClassification
{
    PerVertexData = 0,
    PerInstanceData = 1,
}
