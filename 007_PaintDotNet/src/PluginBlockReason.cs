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
    }
}
