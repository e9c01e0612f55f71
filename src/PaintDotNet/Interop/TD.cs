namespace PaintDotNet.Interop;

/// <summary>
/// The task dialog's predefined icons (commctrl.h). Each is a resource id, MAKEINTRESOURCEW of a
/// negative WORD, that is passed where the dialog takes an icon pointer or handle.
/// </summary>
internal static class TD
{
    public const ushort TD_WARNING_ICON = unchecked((ushort)-1);
    public const ushort TD_ERROR_ICON = unchecked((ushort)-2);
    public const ushort TD_INFORMATION_ICON = unchecked((ushort)-3);
}
