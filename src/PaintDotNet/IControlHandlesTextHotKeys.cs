namespace PaintDotNet
{
    /// <summary>
    /// Marks a control that edits text itself, like a text box: while it has the focus, the
    /// text-editing keys (Backspace, Delete, the arrows, ...) are left to it and are not hot keys.
    /// </summary>
    internal interface IControlHandlesTextHotKeys
    {
    }
}
