namespace PaintDotNet
{
    /// <summary>
    /// Flags: several reasons may combine; NotBlocked is the empty set.
    /// </summary>
    [Flags]
    internal enum PluginBlockReason : long
    {
        NotBlocked = 0,
        None = NotBlocked,
        NowBuiltIn = (1 << 0),
        Unstable = (1 << 1),
        Incompatible = (1 << 2),
        UpdateRequired = (1 << 3),
        UnsupportedOS = (1 << 4),

        /// <summary>
        /// A newer version or a built-in format has taken the plugin's place.
        /// </summary>
        Obsolete = (1 << 5),

        /// <summary>
        /// Blocked with no more specific reason given.
        /// </summary>
        Unspecified = (1 << 6),

        /// <summary>
        /// The plugin DLL references the legacy Windows Forms compatibility assemblies directly.
        /// </summary>
        WinFormsLegacy = (1 << 7),

        /// <summary>
        /// The OS does not allow loading and running arbitrary code, so no user plugin is loaded.
        /// </summary>
        ArbitraryCodeNotAllowed = (1 << 8),

        /// <summary>
        /// A user-installed copy is older than the one bundled with the application.
        /// </summary>
        OlderThanBundled = (1 << 9),
    }
}
