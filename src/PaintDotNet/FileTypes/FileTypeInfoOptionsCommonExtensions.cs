/*
 * Wraps any common-options instance in a new FileTypeOptions built from it.
 */
namespace PaintDotNet.FileTypes;

internal static class FileTypeInfoOptionsCommonExtensions
{
    internal static FileTypeOptions CreateFileTypeOptions(this IFileTypeInfoOptionsCommon instance)
    {
        return new FileTypeOptions(instance);
    }
}
