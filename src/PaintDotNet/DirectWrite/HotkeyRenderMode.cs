namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// A font text rendering mode for mnemonics (hotkeys).
    /// </summary>
    internal enum HotkeyRenderMode
    {
        /// <summary>
        /// Ignore mnemonic prefixes when rendering.
        /// </summary>
        Ignore = 0,

        /// <summary>
        /// Show hotkey prefixes.
        /// </summary>
        Show = 1,

        /// <summary>
        /// Hide hotkey prefixes.
        /// </summary>
        Hide = 2,

        // Older names of the members above, as callers still use them.
        Normal = Ignore,
        None = Ignore,
        Suppressed = Ignore,
        ShowHotkeys = Show,
        Enabled = Show,
        Disabled = Hide,
        DisplayHiddenOnPrefix = Hide,
    }
}
