/*
 * The current name for the save properties context, adding nothing to version 1.
 */
namespace PaintDotNet.FileTypes;

public interface ICreateSavePropertiesForDocumentContext
    : ICreateSavePropertiesForDocumentContext1
{
}
