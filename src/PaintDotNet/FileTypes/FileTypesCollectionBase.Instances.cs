using System.Collections.Immutable;

namespace PaintDotNet.FileTypes;

internal abstract partial class FileTypesCollectionBase
{
    /// <summary>
    /// Makes the plugin type's factory (with its public parameterless constructor) and has it make
    /// its file types, given this collection's host. A classic factory's file types come wrapped in
    /// the classic-to-modern adapter. Null entries from a factory are dropped.
    /// </summary>
    private ImmutableArray<IFileType> CreateInstancesFromPluginType(Type pluginType)
    {
        Validate.IsNotNull(pluginType, nameof(pluginType));

        object factory = Activator.CreateInstance(pluginType)
            ?? throw new InvalidOperationException($"Could not create an instance of {pluginType.FullName}");

        IFileTypeFactory modernFactory = factory switch
        {
            IFileTypeFactory f => f,
            PaintDotNet.IFileTypeFactory2 f2 => f2.AsModernFileTypeFactory(),
            PaintDotNet.IFileTypeFactory f1 => f1.AsModernFileTypeFactory(),
            _ => throw new InvalidOperationException($"{pluginType.FullName} is not a file type factory"),
        };

        IFileType[] fileTypes = modernFactory.CreateFileTypes(GetFileTypeHost()) ?? [];
        return fileTypes.Where(fileType => fileType is not null).ToImmutableArray();
    }
}
