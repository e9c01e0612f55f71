/*
 * Internal file type that creates its own IPdnFileTypeLoader.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal interface IPdnFileType
    : IFileType,
      IObjectRef,
      IIsDisposed,
      IInternalImpl
{
    IPdnFileTypeLoader CreateLoader();
}
