/*
 * Creates and removes a shortcut in the all-users desktop folder during setup. Create and Delete
 * both first ask the base record for the shortcut's file path and stop with a log line when it is
 * null. The file work itself is wrapped so that any exception goes to the log instead of the
 * caller.
 */
using System;
using System.IO;

namespace PaintDotNet.SetupActions;

/// <summary>
/// Shortcut on the all-users desktop (CSIDL_COMMON_DESKTOPDIRECTORY). Failures are logged, never
/// thrown, so the rest of setup goes on.
/// </summary>
internal sealed record DesktopShortcutHandler : ShortcutHandler
{
    /// <summary>
    /// The desktop folder is resolved once, at construction, and handed to the base with the name,
    /// description and target, not looked up again in Create or Delete.
    /// </summary>
    public DesktopShortcutHandler(string name, string description, string targetPath, string workingDirPath)
        : base(name, description, NativeUtilities.TryGetSpecialFolderPath(25u), targetPath, workingDirPath) // CSIDL_COMMON_DESKTOPDIRECTORY
    {
    }

    public override void Create()
    {
        Logging.WriteLine("DesktopShortcutHandler::Create");

        string? shortcutFilePath = TryGetShortcutFilePath();

        if (shortcutFilePath is null)
        {
            Logging.WriteLine("shortcutFilePath is null -- not going to attempt creating desktop shortcut");
            return;
        }

        try
        {
            NativeUtilities.CreateShortcut(shortcutFilePath, this.TargetPath, this.WorkingDirPath, this.Description);
        }
        catch (Exception ex)
        {
            Logging.WriteLine($"exception from CreateShortcut: {ex}");
        }
    }

    public override void Delete()
    {
        Logging.WriteLine("DesktopShortcutHandler::Delete");

        string? shortcutFilePath = TryGetShortcutFilePath();

        // A missing file counts as already deleted, so calling Delete twice only logs.
        if (shortcutFilePath is null || !File.Exists(shortcutFilePath))
        {
            Logging.WriteLine("no desktop shortcut to delete");
            return;
        }

        try
        {
            File.Delete(shortcutFilePath);
        }
        catch (Exception ex)
        {
            Logging.WriteLine($"exception while deleting '{shortcutFilePath}': {ex}");
        }
    }
}
