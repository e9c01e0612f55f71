/*
 * An exception type whose constructors all fix the DxgiError code to AccessDenied and pass any
 * message or inner exception on to the DxgiException base, so callers can catch it by type.
 */
namespace PaintDotNet.Dxgi;

internal sealed class DxgiAccessDeniedException
    : DxgiException
{
    public DxgiAccessDeniedException()
        : base(DxgiError.AccessDenied)
    {
    }

    public DxgiAccessDeniedException(string message)
        : base(DxgiError.AccessDenied, message)
    {
    }

    public DxgiAccessDeniedException(Exception innerException)
        : base(DxgiError.AccessDenied, innerException)
    {
    }

    public DxgiAccessDeniedException(string message, Exception innerException)
        : base(DxgiError.AccessDenied, message, innerException)
    {
    }
}
