namespace PaintDotNet.AppModel;

/// <summary>
/// Where a plugin is installed, which orders its loading (built-in first, then normal ones) and
/// decides which of two copies of a bundled plugin wins (the user's newer one over the bundled one).
/// </summary>
internal enum PluginInstallCategory
{
    /// <summary>Compiled into the program itself.</summary>
    BuiltIn,

    /// <summary>Shipped with the program, in its own plugin folders.</summary>
    Bundled,

    /// <summary>Installed into the program's plugin folders.</summary>
    Normal,

    /// <summary>Installed into the user's own plugin folders.</summary>
    User,
}
