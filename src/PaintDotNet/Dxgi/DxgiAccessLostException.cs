/*
 * An exception type whose constructors all fix the DxgiError code to AccessLost and pass any
 * message or inner exception on to the DxgiException base, so callers catch it by type.
 */
namespace PaintDotNet.Dxgi;

internal sealed class DxgiAccessLostException
    : DxgiException
{
    public DxgiAccessLostException()
        : base(DxgiError.AccessLost)
    {
    }

    public DxgiAccessLostException(string message)
        : base(DxgiError.AccessLost, message)
    {
    }

    public DxgiAccessLostException(Exception innerException)
        : base(DxgiError.AccessLost, innerException)
    {
    }

    public DxgiAccessLostException(string message, Exception innerException)
        : base(DxgiError.AccessLost, message, innerException)
    {
    }
}
