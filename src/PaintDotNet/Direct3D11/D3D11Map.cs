namespace PaintDotNet.Direct3D11;

/// <summary>
/// The CPU access asked for when mapping a resource; values equal the native D3D11_MAP.
/// </summary>
public enum D3D11Map
{
    Read = 1,
    Write = 2,
    ReadWrite = 3,
    WriteDiscard = 4,
    WriteNoOverwrite = 5,
}
