using System.IO;

namespace PaintDotNet.SetupActions;

/// <summary>
/// A shortcut (.lnk) named Name in ShortcutDirPath that starts TargetPath. A null ShortcutDirPath
/// means the folder could not be resolved, and then there is no shortcut file path.
/// </summary>
internal abstract record ShortcutHandler(
    string Name,
    string Description,
    string? ShortcutDirPath,
    string TargetPath,
    string WorkingDirPath)
{
    public string? TryGetShortcutFilePath()
    {
        return this.ShortcutDirPath is null ? null : Path.Combine(this.ShortcutDirPath, this.Name + ".lnk");
    }

    public abstract void Create();

    public abstract void Delete();
}
