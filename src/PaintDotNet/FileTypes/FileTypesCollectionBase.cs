/*
 * Base collection for file-type plugins. It accepts the modern factory and two classic factory
 * interfaces, and rejects plugin assemblies that reference both the FileTypes SDK and the Data
 * assembly. Each factory's file types are turned into infos: classic ones are wrapped in a
 * classic-to-modern adapter, and modern ones provide their own info. Both kinds first pass through
 * the soft-block check, which can swap in a SoftBlockedFileType. Any file type that fails is
 * reported and skipped, and the final list puts built-ins first.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.FileTypes;

internal abstract partial class FileTypesCollectionBase
    : PluginCollection<IFileTypeInfo>,
    IFileTypesService,
    IFileTypesService1,
    IInternalImpl
{
    /// <summary>
    /// Registers the file-type plugin kind and the factory interfaces a plugin type may implement.
    /// </summary>
    protected FileTypesCollectionBase()
        : base(
            PluginType.FileType,
            [
                typeof(IFileTypeFactory),
                typeof(PaintDotNet.IFileTypeFactory),
                typeof(PaintDotNet.IFileTypeFactory2),
            ])
    {
    }

    public IReadOnlyList<IFileTypeInfo> Infos => PluginInfos;

    protected override IPluginLoaderMap CreatePluginLoaderMap()
    {
        return new FileTypePluginLoaderMap();
    }

    /// <summary>
    /// References that the load context cannot resolve are dropped before comparison. Referencing
    /// only one of the two assemblies, or neither, passes.
    /// </summary>
    protected override void VerifyLoadedAssembly(IAssemblyLoadContext loadContext, Assembly assembly)
    {
        var referencedAssemblies =
            assembly.GetReferencedAssemblies()
            .Select(name => loadContext.ResolveAssembly(name))
            .Where(a => a is not null)
            .ToArray();

        Assembly fileTypesSdkAssembly = typeof(AssemblyServices).Assembly;
        Assembly dataAssembly = typeof(PaintDotNet.Data.AssemblyServices).Assembly;

        bool foundFileTypesSdkAssembly = false;
        bool foundDataAssembly = false;

        foreach (Assembly referencedAssembly in referencedAssemblies)
        {
            if (referencedAssembly == fileTypesSdkAssembly)
            {
                foundFileTypesSdkAssembly = true;
            }
            else if (referencedAssembly == dataAssembly)
            {
                foundDataAssembly = true;
            }

            // The check sits inside the loop, so it throws as soon as the second of the two
            // assemblies is seen.
            if (foundFileTypesSdkAssembly && foundDataAssembly)
            {
                throw new BlockedPluginException(
                    "A FileType plugin may not have an assembly reference to " +
                    "both PaintDotNet.FileTypes.dll " +
                    "and PaintDotNet.Data.dll",
                    PluginBlockReason.Incompatible);
            }
        }
    }

    protected override bool IsBuiltInPluginType(Type pluginType)
    {
        return pluginType == typeof(BuiltInFileTypeFactory);
    }

    protected override IEnumerable<IFileTypeInfo> EnumeratePluginInfosFromPluginType(Type pluginType)
    {
        using var scope = FileTypesEventSource.BeginEnumeratePluginInfosFromPluginTypeScope(pluginType);

        ImmutableArray<IFileType> fileTypes = CreateInstancesFromPluginType(pluginType);

        foreach (IFileType fileType in fileTypes)
        {
            IFileTypeInfo? fileTypeInfo;

            try
            {
                // A classic file type is validated and laundered first, and only then wrapped in
                // an adapter with a newly created host.
                if (fileType is PaintDotNet.FileType classicFileType)
                {
                    classicFileType.CheckForPluginSupportInfo();

                    IFileType laundered = CheckAndLaunderFileType(fileType);
                    fileTypeInfo = new FileTypeInfoClassicToModernAdapter(GetFileTypeHost(), (PaintDotNet.FileType)laundered);
                }
                else
                {
                    PluginSupportInfo.CheckForPluginSupportInfo(fileType);
                    fileTypeInfo = CheckAndLaunderFileType(fileType).GetInfo();
                }
            }
            catch (Exception ex)
            {
                // A failure affects only this file type: it is reported against its own assembly
                // and type, and the loop moves on to the next one.
                PluginErrorService.Instance.ReportPluginLoadError(
                    PluginType.FileType,
                    fileType.GetType().Assembly,
                    fileType.GetType(),
                    ex);
                continue;
            }

            yield return fileTypeInfo;
        }
    }

    /// <summary>
    /// Virtual so derived collections can provide another host. Each classic file type gets its own
    /// new host instance.
    /// </summary>
    protected virtual IFileTypeHost GetFileTypeHost()
    {
        return new FileTypeHost();
    }

    /// <summary>
    /// Built-in infos come first. The comparer orders infos by name, ignoring case.
    /// </summary>
    protected override IEnumerable<IFileTypeInfo> EnumerateFinalPluginInfos(IReadOnlyList<IFileTypeInfo> pluginInfos)
    {
        return BuiltInFileTypeFactory.OrderedWithBuiltInsAtFront(
            pluginInfos,
            info => info.Type,
            (i1, i2) => i1.Name.AsSpan().CompareTo(i2.Name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Returns the same instance when the file type is not soft-blocked. Otherwise it registers any
    /// alternate support info for the actual type, reports a BlockedPluginException, and returns a
    /// SoftBlockedFileType wrapper in place of the original.
    /// </summary>
    private IFileType CheckAndLaunderFileType(IFileType fileType)
    {
        IFileType launderedFileType = fileType;

        if (IsSoftBlockedFileType(
            fileType,
            out PluginBlockReason reason,
            out Type? actualType,
            out IPluginSupportInfo? alternateSupportInfo))
        {
            if (alternateSupportInfo is not null)
            {
                PluginSupportInfo.SetAlternatePluginSupportInfo(actualType, alternateSupportInfo);
            }

            // The error is reported against the innermost actual type's assembly, which can differ
            // from the assembly of the object passed in.
            Assembly assembly = actualType.Assembly;

            PluginErrorService.Instance.ReportPluginLoadError(
                PluginType.FileType,
                assembly,
                actualType,
                new BlockedPluginException(reason));

            launderedFileType = new SoftBlockedFileType(fileType, reason, alternateSupportInfo);
        }

        return launderedFileType;
    }

    /// <summary>
    /// The default never blocks. Derived collections override this to supply their own tables.
    /// </summary>
    protected virtual bool IsSoftBlockedFileType(
        IFileType fileType,
        out PluginBlockReason reason,
        [NotNullWhen(true)] out Type? actualType,
        out IPluginSupportInfo? alternateSupportInfo)
    {
        reason = 0;
        actualType = null;
        alternateSupportInfo = null;
        return false;
    }
}
