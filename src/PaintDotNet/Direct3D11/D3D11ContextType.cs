namespace PaintDotNet.Direct3D11;

/// <summary>
/// The kind of work that Flush1 flushes; values equal the native D3D11_CONTEXT_TYPE.
/// </summary>
public enum D3D11ContextType
{
    All = 0,
    D3D = 1,
    Compute = 2,
    Copy = 3,
    Video = 4,
}
