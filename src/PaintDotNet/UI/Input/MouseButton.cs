namespace PaintDotNet.UI.Input
{
    /// <summary>
    /// The mouse buttons tracked; the value indexes the device's per-button state.
    /// </summary>
    internal enum MouseButton
    {
        Left = 0,
        Right = 1
    }
}
