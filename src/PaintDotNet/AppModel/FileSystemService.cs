using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// Where the program keeps files on disk. The app cache (data that can be rebuilt, such as the
    /// plugins' raw data) lives under one root in the user's local application data folder, in
    /// one folder per program version, so that a new version never reads an older one's cache.
    /// </summary>
    internal sealed class FileSystemService
        : IFileSystemService
    {
        private const string appCacheDirName = "AppCache";

        public static FileSystemService Instance { get; } = new FileSystemService();

        private FileSystemService()
        {
        }

        /// <summary>
        /// %LOCALAPPDATA%\&lt;product&gt;\AppCache: the folder that holds every version's cache folder.
        /// </summary>
        public string AppCacheRootDir
        {
            get
            {
                string localAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                if (string.IsNullOrEmpty(localAppDataDir))
                {
                    throw new DirectoryNotFoundException("There is no local application data folder");
                }

                return Path.Combine(localAppDataDir, PdnInfo.BareProductName, appCacheDirName);
            }
        }

        /// <summary>The running version's cache folder, named by its four-part version.</summary>
        public string PerVersionAppCacheDir => Path.Combine(AppCacheRootDir, AppConstants.Version4String);

        /// <summary>
        /// Deletes the versions' cache folders with all they hold. The running version's folder is
        /// kept unless <paramref name="removeActive"/> is true. A folder that cannot be deleted does
        /// not stop the others; the failures are thrown together at the end.
        /// </summary>
        public void DeletePerVersionAppCacheDirs(bool removeActive)
        {
            string rootDir = AppCacheRootDir;
            if (!Directory.Exists(rootDir))
            {
                return;
            }

            string activeDir = Path.GetFullPath(PerVersionAppCacheDir);
            List<Exception>? errors = null;

            foreach (string dir in Directory.EnumerateDirectories(rootDir))
            {
                if (!removeActive && string.Equals(Path.GetFullPath(dir), activeDir, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                try
                {
                    Directory.Delete(dir, recursive: true);
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    (errors ??= new List<Exception>()).Add(ex);
                }
            }

            if (errors is not null)
            {
                throw new AggregateException("Could not delete every app cache folder", errors);
            }
        }

        /// <summary>
        /// Each plugin type has a folder named after it (Effects, FileTypes) in the install folder
        /// (Normal) and in the user's documents folder (User); the program's folder comes first.
        /// </summary>
        public IEnumerable<PluginDirectoryInfo> GetPluginDirectoryInfos()
        {
            string installDir = AppInfoService.Instance.InstallDirectory;
            string documentsDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);

            foreach (PluginType pluginType in new[] { PluginType.Effect, PluginType.FileType })
            {
                string folderName = GetPluginFolderName(pluginType);

                yield return new PluginDirectoryInfo(pluginType, PluginInstallCategory.Normal, Path.Combine(installDir, folderName));

                // There may be no documents folder (e.g. a service account); then only the
                // program's folders are searched.
                if (!string.IsNullOrEmpty(documentsDir))
                {
                    yield return new PluginDirectoryInfo(pluginType, PluginInstallCategory.User, Path.Combine(documentsDir, PdnInfo.BareProductName, folderName));
                }
            }
        }

        private static string GetPluginFolderName(PluginType pluginType)
        {
            return pluginType switch
            {
                PluginType.Effect => "Effects",
                PluginType.FileType => "FileTypes",
                _ => throw ExceptionUtil.InvalidEnumArgumentException(pluginType, nameof(pluginType))
            };
        }
    }
}
