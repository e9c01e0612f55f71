/*
 * Fetches the built-in file type for the .pdn extension, typed as IPdnFileType.
 */
namespace PaintDotNet.FileTypes;

internal static class FileTypesServiceExtensions
{
    public static IPdnFileType CreatePdnFileType(this IFileTypesService service)
    {
        return service.GetBuiltInFileType<IPdnFileType>(".pdn");
    }
}
