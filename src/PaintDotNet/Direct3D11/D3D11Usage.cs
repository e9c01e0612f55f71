namespace PaintDotNet.Direct3D11;

/// <summary>
/// How a resource is read and written by the GPU and the CPU; values equal the native D3D11_USAGE.
/// </summary>
public enum D3D11Usage
{
    Default = 0,
    Immutable = 1,
    Dynamic = 2,
    Staging = 3,
}
