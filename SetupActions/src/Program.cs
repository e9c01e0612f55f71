/*
 * Runs one setup step for the application, chosen by command-line arguments, and turns its outcome
 * into a process exit code. Main opens the log, delegates to Main2 and always logs the exit code
 * and closes the log, even when an exception escapes. Main2 records the raw arguments and passes
 * them to MainImpl. MainImpl checks the OS version, then either runs the staging cleanup alone or
 * picks a setup mode. It then updates the desktop shortcut and the Programs shortcut, clears
 * per-version app cache folders, and registers or unregisters the file associations and thumbnail
 * provider. Each recognized argument is matched by CommandLineUtil.TryRemoveArg, which takes args
 * by ref.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Internal;
using PaintDotNet.Resources;
using System;
using System.Collections.Immutable;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.SetupActions
{
    internal static class Program
    {
        /// <summary>
        /// exitCode is declared outside the try so the finally block can log whichever value was
        /// returned. An unhandled exception becomes the process exit code through its HResult.
        /// </summary>
        public static int Main(string[] args)
        {
            int? exitCode = null;

            try
            {
                Logging.OpenLog();
                exitCode = Main2(args);
                return exitCode.Value;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"*** ERROR: Unhandled exception: {ex}");
                exitCode = ex.HResult;
                return ex.HResult;
            }
            finally
            {
                // Closing the log has its own try, so a logging failure falls back to the console
                // and doesn't replace the value already being returned.
                try
                {
                    Logging.WriteLine($"Exit code: {exitCode}");
                    Logging.CloseLog();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Could not close log file. Exception: {ex}");
                }
            }
        }

        /// <summary>
        /// A null args array returns 1 without running any action. Otherwise the full command line
        /// and each argument are logged before any of them are acted on.
        /// </summary>
        private static int Main2(string[] args)
        {
            if (args is null)
            {
                Logging.WriteLine("args is null for some reason. Aborting.");
                return 1;
            }
            else
            {
                Logging.WriteLine("Command line: " + Environment.CommandLine);

                for (int i = 0; i < args.Length; ++i)
                {
                    Logging.WriteLine($"args[{i}]={args[i]}");
                }

                return MainImpl(args);
            }
        }

        private static int MainImpl(string[] args)
        {
            // The version gate runs before any argument is examined, so even /cleanupStaging
            // requires it.
            if (!Runtime.OSInfo.IsWin10v21H2OrLater)
            {
                Logging.WriteLine("Windows 10 (v21H2) or newer is required.");
                return 1150; // ERROR_OLD_WIN_VERSION
            }

            // /cleanupStaging runs on its own and returns its result directly, skipping mode
            // selection and every step below.
            if (CommandLineUtil.TryRemoveArg(ref args, "/cleanupStaging", out _))
            {
                CleanupStagingAction cleanupStagingAction = new CleanupStagingAction();
                return cleanupStagingAction.Execute();
            }

            // The checks run in order, so if several mode arguments are present the first match
            // wins: /delete beats PDNUPDATING=1, which beats /install. If none is present, an
            // exception is thrown, and Main reports its HResult as the exit code.
            SetupMode setupMode;
            if (CommandLineUtil.TryRemoveArg(ref args, "/delete", out _))
            {
                setupMode = SetupMode.Delete;
            }
            else if (CommandLineUtil.TryRemoveArg(ref args, "PDNUPDATING=1", out _))
            {
                setupMode = SetupMode.Update;
            }
            else if (CommandLineUtil.TryRemoveArg(ref args, "/install", out _))
            {
                setupMode = SetupMode.Install;
            }
            else
            {
                throw new ArgumentException("must specify /install, /delete, or PDNUPDATING=1");
            }

            Logging.WriteLine($"Mode: {setupMode}");

            // These flags are read only after the mode is chosen. An absent argument leaves its
            // flag false.
            bool createDesktopShortcut = CommandLineUtil.TryRemoveArg(ref args, "DESKTOPSHORTCUT=1", out _);
            bool skipCleanup = CommandLineUtil.TryRemoveArg(ref args, "SKIPCLEANUP=1", out _);

            // The success result is discarded. A null or blank group makes ProgramsShortcutHandler
            // place the shortcut directly in the common Programs folder.
            _ = CommandLineUtil.TryRemoveArg(ref args, "PROGRAMSGROUP=", out string? programsShortcutGroup);
            Logging.WriteLine("programsShortcutGroup=" + programsShortcutGroup.ValueOrDefault("«null»"));

            string shortcutName = PdnResources.GetString("Setup.DesktopShortcut.LinkName");
            Logging.WriteLine("shortcutName=" + shortcutName);

            string shortcutDescription = PdnResources.GetString("Setup.DesktopShortcut.Description");
            Logging.WriteLine("shortcutDescription=" + shortcutDescription);

            string workingDirPath = PdnInfo.ApplicationDir;
            Logging.WriteLine("workingDirPath=" + workingDirPath);

            string appExePath = Path.Combine(workingDirPath, "paintdotnet.exe");
            Logging.WriteLine("appExePath=" + appExePath);

            // && binds tighter than ||, so the shortcut is deleted either in Delete mode without
            // SKIPCLEANUP=1, or in any mode when SKIPCLEANUP=1 comes without DESKTOPSHORTCUT=1.
            // For example, Install with both DESKTOPSHORTCUT=1 and SKIPCLEANUP=1 fails both delete
            // clauses and reaches Create. Update with DESKTOPSHORTCUT=1 alone matches neither
            // branch and leaves the shortcut untouched.
            DesktopShortcutHandler desktopShortcutHandler = new DesktopShortcutHandler(shortcutName, shortcutDescription, appExePath, workingDirPath);
            if (setupMode == SetupMode.Delete && !skipCleanup || !createDesktopShortcut && skipCleanup)
            {
                desktopShortcutHandler.Delete();
            }
            else if (createDesktopShortcut && setupMode == SetupMode.Install)
            {
                desktopShortcutHandler.Create();
            }

            // Unlike the desktop shortcut, SKIPCLEANUP=1 only suppresses deletion here. Update
            // mode never touches the Programs shortcut.
            ProgramsShortcutHandler programsShortcutHandler = new ProgramsShortcutHandler(programsShortcutGroup, shortcutName, shortcutDescription, appExePath, workingDirPath);
            if (setupMode == SetupMode.Delete && !skipCleanup)
            {
                programsShortcutHandler.Delete();
            }
            else if (setupMode == SetupMode.Install)
            {
                programsShortcutHandler.Create();
            }

            string? appCacheRootDir;

            // Failing to resolve or clear the cache is logged and not fatal, so the registry step
            // below still runs.
            try
            {
                appCacheRootDir = FileSystemService.Instance.AppCacheRootDir;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"Couldn't get AppCacheRootDir: {ex}");
                appCacheRootDir = null;
            }

            if (appCacheRootDir is not null && Directory.Exists(appCacheRootDir))
            {
                Logging.WriteLine($"Clearing AppCache dir: {appCacheRootDir}");

                try
                {
                    FileSystemService.Instance.DeletePerVersionAppCacheDirs(removeActive: false);
                }
                catch (Exception ex)
                {
                    Logging.WriteLine($"Couldn't delete AppCache dirs: {ex}");
                }
            }

            // For example, an X64 process yields "x64", giving PaintDotNet.ShellExtension.x64.dll
            // in the application folder. That path is registered below as the thumbnail provider
            // DLL.
            string runtimeArchLower = RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();
            string shellExtensionFileName = $"PaintDotNet.ShellExtension.{runtimeArchLower}.dll";
            string shellExtensionFilePath = Path.Combine(PdnInfo.ApplicationDir, shellExtensionFileName);

            // Only .pdn sets AppIsDefaultProgID. Entries with HasThumbnails are the ones marked
            // for thumbnails, and the .heic, .heif and .hif entries carry a condition on the WIC
            // HEIF decoder being installed.
            RegistryHandler registryHandler = new RegistryHandler(
                appName: "Paint.NET",
                appProgID: "Paint.NET.1",
                appExeFilePath: appExePath,
                protocolName: "paintdotnet",
                thumbnailProviderDisplayName: "Paint.NET Thumbnail Provider",
                thumbnailProviderProgid: "Paint.NET.ThumbnailProvider",
                thumbnailProviderProgidCurVer: "Paint.NET.ThumbnailProvider.1",
                thumbnailProviderClsid: "{FBF113F1-D7C8-477C-A23A-E600E7937E11}",
                thumbnailProviderDllPath: shellExtensionFilePath,
                fileAssociations: ImmutableArray.Create(
                    new FileAssociation(".pdn")
                    {
                        AppIsDefaultProgID = true,
                        PerceivedType = "image",
                        Options = FileAssociationOptions.HasThumbnails,
                    },
                    new FileAssociation(".avif")
                    {
                        Options = FileAssociationOptions.HasThumbnails,
                    },
                    new FileAssociation(".bmp"),
                    new FileAssociation(".dib"),
                    new FileAssociation(".dds")
                    {
                        PerceivedType = "image",
                        Options = FileAssociationOptions.HasThumbnails,
                    },
                    new FileAssociation(".gif"),
                    new FileAssociation(".heic")
                    {
                        Conditions = ImmutableArray.Create<FileAssociationCondition>(new IsWicHeifDecoderInstalledFileAssociationCondition()),
                    },
                    new FileAssociation(".heif")
                    {
                        Conditions = ImmutableArray.Create<FileAssociationCondition>(new IsWicHeifDecoderInstalledFileAssociationCondition()),
                    },
                    new FileAssociation(".hif")
                    {
                        Conditions = ImmutableArray.Create<FileAssociationCondition>(new IsWicHeifDecoderInstalledFileAssociationCondition()),
                    },
                    new FileAssociation(".jfif"),
                    new FileAssociation(".jpe"),
                    new FileAssociation(".jpeg"),
                    new FileAssociation(".jpg"),
                    new FileAssociation(".jxl")
                    {
                        Options = FileAssociationOptions.HasThumbnails,
                    },
                    new FileAssociation(".jxr"),
                    new FileAssociation(".png"),
                    new FileAssociation(".rle"),
                    new FileAssociation(".tga")
                    {
                        Options = FileAssociationOptions.HasThumbnails,
                    },
                    new FileAssociation(".tif"),
                    new FileAssociation(".tiff"),
                    new FileAssociation(".wdp"),
                    new FileAssociation(".wmp"),
                    new FileAssociation(".webp")
                    {
                        Options = FileAssociationOptions.HasThumbnails,
                    }));

            // Install and Update both register, while Delete unregisters. Exceptions from the
            // handlers reach Main. Reaching the end returns 0, even when earlier shortcut or cache
            // steps only logged failures.
            switch (setupMode)
            {
                case SetupMode.Install:
                case SetupMode.Update:
                    registryHandler.Register();
                    break;

                case SetupMode.Delete:
                    registryHandler.Unregister();
                    break;
            }

            return 0;
        }
    }
}
