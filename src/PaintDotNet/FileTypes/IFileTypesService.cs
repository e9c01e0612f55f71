/*
 * The current name for the file types service, adding nothing to version 1.
 */
namespace PaintDotNet.FileTypes;

public interface IFileTypesService
    : IFileTypesService1,
      IInternalImpl
{
}
