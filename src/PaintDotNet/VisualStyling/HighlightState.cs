namespace PaintDotNet.VisualStyling
{
    // EnumBoss auto-generated code
    internal enum HighlightState
        : int
    {
        /// <summary>
        /// Default is zero, so an unset field reads as Default.
        /// </summary>
        Default = 0,
        Checked = 1,
        Hover = 2,
        Disabled = 3,
        Focused = 4,
        MouseOverFocused = 5,
        None = Default,
        Normal = Default,
        /// <summary>
        /// A selected item of an enabled control, as against Disabled (Direct2DListView's selected
        /// rows).
        /// </summary>
        Enabled = Checked,
        Selected = Checked,
        MouseOver = Hover,
    }
}
