/*
 * The current name for the common file type info options, adding nothing to version 1.
 */
namespace PaintDotNet.FileTypes;

public interface IFileTypeInfoOptionsCommon
    : IFileTypeInfoOptionsCommon1
{
}
