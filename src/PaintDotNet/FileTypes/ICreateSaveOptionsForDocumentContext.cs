/*
 * The current name for the save options context, adding nothing to version 1.
 */
namespace PaintDotNet.FileTypes;

public interface ICreateSaveOptionsForDocumentContext
    : ICreateSaveOptionsForDocumentContext1
{
}
