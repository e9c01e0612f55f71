/*
 * Diagnostic verbosity ordered from None (zero) up to Information (three).
 */
namespace PaintDotNet.Direct2D
{
    public enum DebugLevel
        : int
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Information = 3,
    }
}
