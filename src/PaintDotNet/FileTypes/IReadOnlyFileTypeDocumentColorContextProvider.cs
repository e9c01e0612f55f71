using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Answers a document's colour context and profile; the document and its layers share one.
/// </summary>
internal interface IReadOnlyFileTypeDocumentColorContextProvider
    : IObjectRef
{
    IColorContext GetColorContext();

    IColorProfile? TryGetColorProfile();
}
