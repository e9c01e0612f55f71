using PaintDotNet.FileTypes;
using PaintDotNet.FileTypes.Classic;

namespace PaintDotNet.AppModel;

internal abstract partial class ServiceProviderForPlugins
{
    /// <summary>
    /// The program's file types: the newer IFileTypesService (and IFileTypesService1) is the file
    /// types' collection itself, the older IFileTypesService presents it through
    /// FileTypesServiceModernToClassicAdapter, whose infos make each file type's classic FileType
    /// (its own adapter, as JPEG's and PNG's, or FileTypeModernToClassicAdapter).
    /// </summary>
    partial void GetFileTypesService(Type serviceType, ref object? service)
    {
        if (serviceType == typeof(FileTypes.IFileTypesService) || serviceType == typeof(IFileTypesService1))
        {
            service = FileTypesCollection.Instance;
        }
        else if (serviceType == typeof(PaintDotNet.IFileTypesService))
        {
            service = this.fileTypesServiceForPlugins ??= new FileTypesServiceModernToClassicAdapter(FileTypesCollection.Instance);
        }
    }

    private FileTypesServiceModernToClassicAdapter? fileTypesServiceForPlugins;
}
