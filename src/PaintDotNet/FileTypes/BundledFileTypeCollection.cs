/*
 * Loads one file type plugin from the app's Bundled folder or from user plugin folders, keeping
 * only a single winner. Directory enumeration yields the bundled folder first, then user folders,
 * and the assembly search matches only the given DLL name. When several copies load, the final
 * context and the final info lists are each cut to one entry, so CreateFileType can build the
 * single surviving plugin. Built-in plugin types are never supplied.
 */
using PaintDotNet.AppModel;
using PaintDotNet.FileTypes.Dds;
using PaintDotNet.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PaintDotNet.FileTypes
{
    internal sealed class BundledFileTypeCollection
        : FileTypesCollectionBase
    {
        private readonly IFileTypeHost host;
        private readonly string dllName;
        private readonly string bundledFolderName;

        public BundledFileTypeCollection(
            IFileTypeHost host,
            string bundledFolderName,
            string dllName)
        {
            this.host = host;
            this.bundledFolderName = bundledFolderName;
            this.dllName = dllName;
        }

        /// <summary>
        /// Single throws unless exactly one plugin info remains; EnumerateFinalPluginInfos trims
        /// the list to its first entry, so this succeeds once at least one copy loaded.
        /// </summary>
        public IFileType CreateFileType()
        {
            return PluginInfos.Single().CreateInstance();
        }

        protected override IFileTypeHost GetFileTypeHost() => host;

        protected override IEnumerable<Type> EnumerateBuiltInPluginTypes() => [];

        protected override string GetAssemblyFileSearchPattern()
        {
            return dllName;
        }

        /// <summary>
        /// Only user-category plugin folders are added after the bundled one; other categories from
        /// the file system service are skipped.
        /// </summary>
        protected override IEnumerable<PluginDirectoryInfo> EnumeratePluginDirectoryInfos()
        {
            string bundledFolder = Path.Combine(
                AppInfoService.Instance.InstallDirectory,
                "Bundled",
                bundledFolderName);

            yield return new PluginDirectoryInfo(
                PluginType,
                PluginInstallCategory.Bundled,
                bundledFolder);

            foreach (PluginDirectoryInfo pdi in FileSystemService.Instance.GetPluginDirectoryInfos(PluginType))
            {
                if (pdi.InstallCategory == PluginInstallCategory.User)
                {
                    yield return pdi;
                }
            }
        }

        /// <summary>
        /// Contexts are ordered by assembly version, highest first, with ties broken by the numeric
        /// install category value; the first one wins, so the list must not be empty.
        /// </summary>
        protected override IEnumerable<PluginAssemblyInitContext> EnumerateFinalPluginAssemblyInitContexts(IReadOnlyList<PluginAssemblyInitContext> pluginAssemblyInitContexts)
        {
             var sortedPaic = pluginAssemblyInitContexts.OrderByDescending(ctx => ctx.Metadata.AssemblyName.NotNull().Version)
                        .ThenBy(ctx => (int)ctx.Info.InstallCategory)
                        .ToImmutableArray();

            PluginAssemblyInitContext pickedPaic = sortedPaic[0];

            // When the bundled copy wins, every user copy is reported as blocked, including one
            // whose version equals the bundled copy but sorted after it.
            if (pickedPaic.Info.InstallCategory == PluginInstallCategory.Bundled)
            {
                foreach (PluginAssemblyInitContext paic in sortedPaic)
                {
                    if (paic.Info.InstallCategory == PluginInstallCategory.User)
                    {
                        PluginErrorService.Instance.ReportPluginLoadError(
                            PluginType,
                            paic.Info.Path,
                            new BlockedPluginException(PluginBlockReason.OlderThanBundled));
                    }
                }
            }

            return [pickedPaic];
        }

        /// <summary>
        /// Keeps only the first info; an empty list would throw on the index.
        /// </summary>
        protected override IEnumerable<IFileTypeInfo> EnumerateFinalPluginInfos(IReadOnlyList<IFileTypeInfo> pluginInfos)
        {
            return [pluginInfos[0]];
        }
    }
}
