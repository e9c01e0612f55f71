/*
 * Creates and removes a Start Menu shortcut in the common Programs folder, optionally inside a
 * named group subfolder. The constructor resolves that folder with GetShortcutDirPath and hands it
 * to the ShortcutHandler base, which supplies ShortcutDirPath and TryGetShortcutFilePath. Create
 * writes the shortcut and records its path in the local-machine registry. Delete reads that
 * recorded path back instead of recomputing it. It removes the file only if it is a .lnk directly
 * inside the shortcut folder, then removes the folder if no files remain and clears the registry
 * value.
 */
using Microsoft.Win32;
using PaintDotNet.AppModel;
using PaintDotNet.Base;
using PaintDotNet.Internal;
using PaintDotNet.Resources;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace PaintDotNet.SetupActions
{
    internal sealed record ProgramsShortcutHandler : ShortcutHandler
    {
        /// <summary>
        /// This key and value name are shared: Create writes the value, and Delete reads and then
        /// removes it.
        /// </summary>
        private const string softwarePdnKey = @"SOFTWARE\Paint.NET";
        private const string programsShortcutPathKey = "ProgramsShortcutPath";

        public ProgramsShortcutHandler(
            string? programsGroup,
            string name,
            string description,
            string targetPath,
            string workingDirPath)
            : base(name, description, GetShortcutDirPath(programsGroup), targetPath, workingDirPath)
        {
        }

        /// <summary>
        /// Returns null when the special folder can't be resolved, in which case Delete returns
        /// early. For example, the group "Tools" gives "&lt;common Programs&gt;\Tools", while a
        /// null or whitespace group gives the Programs folder itself.
        /// </summary>
        private static string? GetShortcutDirPath(string? programsGroup)
        {
            string? dirPath = NativeUtilities.TryGetSpecialFolderPath(23u); // CSIDL_COMMON_PROGRAMS

            if (dirPath is null)
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(programsGroup))
            {
                return dirPath;
            }

            string dirPath2 = Path.Combine(dirPath, programsGroup);
            return dirPath2;
        }

        public override void Create()
        {
            Logging.WriteLine("ProgramsShortcutHandler::Create");

            string? shortcutFilePath = TryGetShortcutFilePath();

            if (shortcutFilePath is null)
            {
                Logging.WriteLine("shortcutFilePath is null -- not going to attempt creating Start Menu shortcut");
                return;
            }

            // The group folder may not exist on first install. Directory.CreateDirectory also
            // creates any missing parent folders.
            string? shortcutDirPath = ShortcutDirPath;
            if (shortcutDirPath is not null && !Directory.Exists(shortcutDirPath))
            {
                Logging.WriteLine("creating directory: " + shortcutDirPath);
                Directory.CreateDirectory(shortcutDirPath);
            }

            // A failure here is logged and not rethrown, so the registry value below is still
            // written.
            try
            {
                NativeUtilities.CreateShortcut(shortcutFilePath, this.TargetPath, this.WorkingDirPath, this.Description);
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"exception from CreateShortcut: {ex}");
            }

            try
            {
                File.Move(shortcutFilePath, shortcutFilePath);
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"exception from File.Mode: {ex}");
            }

            // Recording the exact path lets Delete find this shortcut later without relying on the
            // group argument it is given.
            RegistryUtil.TrySetValue(RegistryHive.LocalMachine, softwarePdnKey, programsShortcutPathKey, shortcutFilePath);
        }

        public override void Delete()
        {
            Logging.WriteLine("DesktopShortcutHandler::Delete");

            string? shortcutDirPath = ShortcutDirPath;
            if (shortcutDirPath is null)
            {
                Logging.WriteLine("shortcutDirPath is null -- not going to attempt creating Start Menu shortcut");
                return;
            }

            // The computed path is passed to the registry read as its fallback argument.
            string? shortcutFilePath = TryGetShortcutFilePath();
            if (shortcutFilePath is null)
            {
                Logging.WriteLine("shortcutFilePath is null -- not going to attempt creating Start Menu shortcut");
            }

            string? shortcutDeletePath = RegistryUtil.TryGetValue(RegistryHive.LocalMachine, softwarePdnKey, programsShortcutPathKey, shortcutFilePath) as string;
            Logging.WriteLine("shortcutDeletePath=" + shortcutDeletePath.ValueOrDefault("«null»"));

            if (shortcutDeletePath is null)
            {
                Logging.WriteLine("shortcutDeletePath is null -- can't delete Start Menu shortcut");
                return;
            }

            // The extension and location checks restrict deletion to a .lnk sitting directly in
            // ShortcutDirPath (recurse: false). With the folder "...\Programs", the file
            // "...\Programs\X.lnk" passes, while "...\Programs\Sub\X.lnk" or "...\Programs\X.exe"
            // is refused.
            if (!Path.GetExtension(shortcutDeletePath).Equals(".lnk", StringComparison.OrdinalIgnoreCase))
            {
                Logging.WriteLine("file extension is not .lnk -- will not delete");
                return;
            }

            if (!PathUtil.IsPathInDirectory(shortcutDirPath, shortcutDeletePath, recurse: false))
            {
                Logging.WriteLine($"'{shortcutDeletePath}' is not within '{this.ShortcutDirPath}' -- will not delete");
                return;
            }

            if (!File.Exists(shortcutDeletePath))
            {
                Logging.WriteLine("'" + shortcutDeletePath + "' does not exist");
                return;
            }

            Logging.WriteLine("delete: " + shortcutDeletePath);

            // A failed delete is logged, and cleanup continues with the folder and registry value.
            try
            {
                File.Delete(shortcutDeletePath);
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"exception while deleting '{shortcutDeletePath}': {ex}");
            }

            // The containing folder is removed only when it holds no files. Errors while
            // enumerating it are swallowed.
            string? shortcutDeleteDirPath = Path.GetDirectoryName(shortcutDeletePath);

            if (shortcutDeleteDirPath is not null)
            {
                try
                {
                    bool noFilesLeft = !Directory.EnumerateFiles(shortcutDeleteDirPath).Any();

                    if (noFilesLeft)
                    {
                        Logging.WriteLine("delete directory: " + shortcutDeleteDirPath);

                        try
                        {
                            Directory.Delete(shortcutDeleteDirPath);
                        }
                        catch (Exception ex)
                        {
                            Logging.WriteLine($"Exception while deleting directory '{shortcutDeleteDirPath}': {ex}");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // The recorded value is cleared only after passing every guard above; each early
            // return leaves it in place.
            RegistryUtil.TryDeleteValue(RegistryHive.LocalMachine, softwarePdnKey, programsShortcutPathKey, failOnMissing: true);
        }
    }
}
