namespace PaintDotNet.Interop;

/// <summary>
/// Constants shared by the Windows wrappers.
/// </summary>
internal static class WindowsConstants
{
    /// <summary>
    /// The justification given where a style rule on names is suppressed for an interface that
    /// keeps the name of the Windows interface it stands for.
    /// </summary>
    public const string InterfaceNameJustification = "The name follows the Windows interface it represents.";
}
