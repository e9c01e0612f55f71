namespace PaintDotNet.UI.Input
{
    /// <summary>
    /// The buttons of a pointer device; the value indexes the device's per-button state.
    /// </summary>
    internal enum PointerButton
    {
        Left = 0,
        Right = 1,
        Middle = 2,
        XButton1 = 3,
        XButton2 = 4
    }
}
