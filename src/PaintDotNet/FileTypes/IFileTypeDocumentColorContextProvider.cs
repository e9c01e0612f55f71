/*
 * The internal writable form of the read-only color context provider. It adds SetColorContext to
 * replace the color context it provides.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal interface IFileTypeDocumentColorContextProvider
    : IReadOnlyFileTypeDocumentColorContextProvider,
      IObjectRef
{
    void SetColorContext(IColorContext colorContext);
}
