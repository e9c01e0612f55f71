namespace PaintDotNet.UI.Input
{
    /// <summary>
    /// The keys the keyboard device tracks; any other key maps to <see cref="None"/>.
    /// </summary>
    internal enum Key
    {
        None = 0,
        Enter,
        Escape,
        Left,
        Up,
        Right,
        Down,
        LeftShift,
        RightShift,
        LeftCtrl,
        RightCtrl,
        LeftAlt,
        RightAlt
    }
}
