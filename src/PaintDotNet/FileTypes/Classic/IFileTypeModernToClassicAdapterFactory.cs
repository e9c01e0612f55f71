/*
 * Internal file type that can produce a classic FileType adapter on request.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Classic;

internal interface IFileTypeModernToClassicAdapterFactory
    : IFileType,
      IObjectRef,
      IIsDisposed,
      IInternalImpl
{
    PaintDotNet.FileType CreateModernToClassicAdapter();
}
