/*
 * Singleton file-type plugin collection that adds the built-in factory and three kinds of blocking
 * on top of the base collection. Plugin DLLs are first checked by file name: some names are
 * dropped silently, and others are rejected with a BlockedPluginException that carries a reason.
 * Loaded file types are then checked by the full name of their innermost type and by assembly
 * version, so older releases of listed plugins are soft-blocked while newer ones pass. All three
 * lookup tables are frozen during static initialization and compare names ignoring case.
 */
using System.Collections.Frozen;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.AppModel;
using PaintDotNet.AppModel.Compatibility;
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;

namespace PaintDotNet.FileTypes;

#pragma warning disable IDE0060 // Remove unused parameter

internal sealed class FileTypesCollection
    : FileTypesCollectionBase
{
    /// <summary>
    /// The constructor is private, so the shared Instance is the only collection of this type.
    /// </summary>
    private FileTypesCollection()
    {
    }

    /// <summary>
    /// The built-in factory is the only built-in plugin type supplied here.
    /// </summary>
    protected override IEnumerable<Type> EnumerateBuiltInPluginTypes()
    {
        yield return typeof(BuiltInFileTypeFactory);
    }

    public static FileTypesCollection Instance { get; } = new FileTypesCollection();

    // These exact file names are simply ignored, without reporting an error
    private static readonly FrozenSet<string> silentlyBlockedFileNames
        = EnumerateSilentlyBlockedFileNames().ToFrozenSet(StringComparer.OrdinalIgnoreCase);

    protected override bool IsBannedPluginFileName(
        string fileName,
        string assemblyPath,
        out Exception? bannedEx)
    {
        // The base class rules run first and win, so its exception is passed through unchanged.
        if (base.IsBannedPluginFileName(fileName, assemblyPath, out bannedEx))
        {
            return true;
        }

        // A silent block returns true with no exception, which tells the caller to skip the file
        // without reporting an error.
        if (silentlyBlockedFileNames.Contains(fileName))
        {
            bannedEx = null;
            return true;
        }

        // A hard block also returns true, but it supplies an exception whose reason describes why
        // the file was refused.
        if (blockedFileNames.TryGetValue(fileName, out PluginBlockReason reason))
        {
            bannedEx = new BlockedPluginException(reason);
            return true;
        }

        bannedEx = null;
        return false;
    }

    protected override bool IsSoftBlockedFileType(
        IFileType fileType,
        out PluginBlockReason reason,
        [NotNullWhen(true)] out Type? actualType,
        out IPluginSupportInfo? alternateSupportInfo)
    {
        // The local soft-block table is consulted only when the base check has not already blocked
        // the file type.
        if (base.IsSoftBlockedFileType(fileType, out reason, out actualType, out alternateSupportInfo))
        {
            return true;
        }

        return IsSoftBlockedFileTypeImpl(fileType, out reason, out actualType, out alternateSupportInfo);
    }

    /// <summary>
    /// Takes object rather than IFileType so that it can recurse on a classic FileType reached
    /// through an adapter. Each wrapper layer is peeled off until the type to match can be found.
    /// </summary>
    private bool IsSoftBlockedFileTypeImpl(
        object fileType,
        out PluginBlockReason reason,
        out Type? actualType,
        out IPluginSupportInfo? alternateSupportInfo)
    {
        if (fileType is IObjectRef objectRef)
        {
            using RefHandle<IFileTypeWrapper> wrapper = objectRef.TryCastOrCreateRef<IFileTypeWrapper>();
            if (wrapper.HasRef)
            {
                // A wrapper is checked through its inner file type, so a chain of wrappers is
                // walked all the way down. The handle is disposed only after the recursive call
                // returns.
                return IsSoftBlockedFileTypeImpl(wrapper.Ref.InnerFileType, out reason, out actualType, out alternateSupportInfo);
            }

            using ByRefHandle<IFileTypeClassicToModernAdapter> adapter = objectRef.TryCastOrCreateRefUnsafe<IFileTypeClassicToModernAdapter>();
            if (adapter.HasRef)
            {
                // An adapter is checked through the classic file type it wraps, which the
                // recursive call then resolves.
                return IsSoftBlockedFileTypeImpl(adapter.Ref.FileTypeClassic, out reason, out actualType, out alternateSupportInfo);
            }

            using ByRefHandle<IFileType> fileTypeRef = objectRef.TryCastOrCreateRefUnsafe<IFileType>();
            // An object reference that is not a wrapper, an adapter or an IFileType cannot be
            // matched, so it is treated as an internal error.
            if (!fileTypeRef.HasRef)
            {
                throw new InternalErrorException("Unsupported FileType type: " + fileType.GetType().FullName);
            }

            // Matching uses the innermost referenced object's type, not the reference object's own
            // type.
            actualType = fileTypeRef.Ref.GetInnermostRef().GetType();
        }
        else if (fileType is PaintDotNet.FileType classicFileType)
        {
            actualType = classicFileType.GetType();
        }
        else
        {
            throw new InternalErrorException("Unsupported FileType type: " + fileType.GetType().FullName);
        }

        // A type with a null FullName fails here instead of at the dictionary lookup.
        string typeFullName = actualType.FullName.NotNull("actualType.FullName");

        if (softBlockedFileTypesByTypeFullName.TryGetValue(typeFullName, out SoftBlockedFileTypeInfo info)
            && AssemblyUtil.GetVersion(actualType.Assembly) <= info.MaxAssemblyVersion)
        {
            reason = info.BlockReason;
            alternateSupportInfo = info.AlternateSupportInfo;
            return true;
        }

        // All out values are reset, including actualType, which was already set above. This way a
        // false result never carries a type, matching the NotNullWhen(true) contract.
        reason = 0;
        actualType = null;
        alternateSupportInfo = null;
        return false;
    }

    /// <summary>
    /// Each group lists a plugin's main DLL together with its native companion DLLs for x64 and
    /// ARM64.
    /// </summary>
    private static IEnumerable<string> EnumerateSilentlyBlockedFileNames()
    {
        yield return "AvifFileType.dll";
        yield return "AvifNative_x64.dll";
        yield return "AvifNative_ARM64.dll";

        yield return "DdsFileTypePlus.dll";
        yield return "DdsFileTypePlusIO_x64.dll";
        yield return "DdsFileTypePlusIO_ARM64.dll";

        yield return "JpegXLFileType.dll";
        yield return "JpegXLFileTypeIO_x64.dll";
        yield return "JpegXLFileTypeIO_ARM64.dll";

        yield return "WebPFileType.dll";
        yield return "WebP_x64.dll";
        yield return "WebP_ARM64.dll";
    }

    // These are DLLs that we explicitly disallow, with no exceptions
    private static readonly FrozenDictionary<string, PluginBlockReason> blockedFileNames =
        EnumerateBlockedFileNames()
        .ToFrozenDictionary(
            e => e.FileName,
            e => e.BlockReason,
            StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Pairs one exact DLL file name with the reason reported when that DLL is refused.
    /// </summary>
    private readonly record struct BlockedFileNameInfo(
        string FileName,
        PluginBlockReason BlockReason);

    /// <summary>
    /// Unlike the soft-block list, these names are blocked regardless of version.
    /// </summary>
    private static IEnumerable<BlockedFileNameInfo> EnumerateBlockedFileNames()
    {
        yield return new("FileTypeDDS32.dll", PluginBlockReason.Obsolete | PluginBlockReason.Incompatible);
        yield return new("FileTypeDDS64.dll", PluginBlockReason.Obsolete | PluginBlockReason.Incompatible);
    }

    /// <summary>
    /// Keyed by full type name ignoring case. A duplicate name in the enumeration would make
    /// ToFrozenDictionary throw during static initialization.
    /// </summary>
    private static readonly FrozenDictionary<string, SoftBlockedFileTypeInfo> softBlockedFileTypesByTypeFullName
        = EnumerateSoftBlockedFileTypes().ToFrozenDictionary(sbft => sbft.TypeFullName, StringComparer.OrdinalIgnoreCase);

    // These are file types that we explicitly disallow... unless/until there is a newer version of them.
    private readonly record struct SoftBlockedFileTypeInfo(
        string TypeFullName,
        Version MaxAssemblyVersion,
        PluginBlockReason BlockReason,
        IPluginSupportInfo? AlternateSupportInfo);

    /// <summary>
    /// Each entry gives the type name, the highest assembly version still blocked, the reasons, and
    /// optional support info that replaces the plugin's own.
    /// </summary>
    private static IEnumerable<SoftBlockedFileTypeInfo> EnumerateSoftBlockedFileTypes()
    {
        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "HDRLoad.MyFileType",
            MaxAssemblyVersion: new Version(2, 4, int.MaxValue, int.MaxValue),
            PluginBlockReason.Incompatible,
            AlternateSupportInfo: null);

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "HeicFileTypePlus.HeicFileTypePlusPlugin",
            MaxAssemblyVersion: new Version(1, 0, 4, 0),
            PluginBlockReason.Incompatible | PluginBlockReason.Unstable,
            AlternateSupportInfo: null);

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "PDNJPEGXRPlugin.JpegXRFileType",
            MaxAssemblyVersion: new Version(1, 0, 1, 0),
            PluginBlockReason.Unspecified | PluginBlockReason.Incompatible,
            AlternateSupportInfo: null);

        // This entry and the next two attach alternate support info, which CheckAndLaunderFileType
        // registers for the blocked type.
        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "PropertyBasedFileTypes.ImAgifFileType",
            MaxAssemblyVersion: new Version(0, 12, 0, 1084),
            PluginBlockReason.Incompatible | PluginBlockReason.Unstable,
            AlternateSupportInfo: new PluginSupportInfo()
            {
                Author = "Jane Doe",
                Copyright = "© 2015 by Example Corp",
                WebsiteUri = new Uri("https://forums.example/topic/31629-animated-images/"),
            }.Create());

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "PaintDotNet.Data.PhotoshopFileType.PhotoshopFileType",
            MaxAssemblyVersion: new Version(2, 4, int.MaxValue, int.MaxValue), // inclusive
            PluginBlockReason.Incompatible | PluginBlockReason.Unstable,
            AlternateSupportInfo: new PluginSupportInfo()
            {
                WebsiteUri = new Uri("https://forums.example/topic/18128-photoshop-psd-file-plugin-newest-version-250/"),
            }.Create());

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "RAWFile.RAWFiletype",
            MaxAssemblyVersion: new Version(1, 0, 5, 2),
            PluginBlockReason.Incompatible,
            AlternateSupportInfo: new PluginSupportInfo()
            {
                WebsiteUri = new Uri("https://forums.example/topic/109057-rawfilelab-1052-raw-file-reader-with-gui-2021-08-20/"),
            }.Create());

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "SvgFileTypePlugin.SvgFileType",
            MaxAssemblyVersion: new Version(1, 0, 5, 0),
            PluginBlockReason.Obsolete | PluginBlockReason.Incompatible | PluginBlockReason.Unstable,
            AlternateSupportInfo: new PluginSupportInfo()
            {
                WebsiteUri = new Uri("https://forums.example/topic/117086-scalable-vector-graphics-filetype-alternative-plugin-svg-svgz/"),
            }.Create());

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "WebPFileType.WebPFileType",
            MaxAssemblyVersion: new Version(1, 1, 0, 0),
            PluginBlockReason.Obsolete | PluginBlockReason.Unstable,
            AlternateSupportInfo: null);

        yield return new SoftBlockedFileTypeInfo(
            TypeFullName: "PdfFileTypePlugin.PdfFileType",
            MaxAssemblyVersion: new Version(1, 0, 0, 0),
            PluginBlockReason.Incompatible | PluginBlockReason.Unstable,
            AlternateSupportInfo: null);
    }
}
