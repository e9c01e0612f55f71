namespace PaintDotNet.Interop;

/// <summary>
/// An object whose failing calls say in the exception's message which object failed (for a
/// Direct2D device context, e.g., its adapter), through a tag worked out once.
/// </summary>
public interface IExceptionThrowerInfo
{
    string GetExceptionMessageStaticTag();
}
