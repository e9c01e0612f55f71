namespace PaintDotNet.Interop;

/// <summary>
/// Implemented by a wrapper that adds its own tag to the messages of the exceptions thrown for the
/// failed calls it makes (the device context, for example, names its kind), so that a report tells
/// which object failed.
/// </summary>
internal interface IExceptionThrowerInfo
{
    /// <summary>
    /// A fixed tag for the messages; null or empty adds nothing.
    /// </summary>
    string GetExceptionMessageStaticTag();
}
