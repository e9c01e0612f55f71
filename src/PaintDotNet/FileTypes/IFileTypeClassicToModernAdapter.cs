/*
 * Adapter that exposes the classic FileType it was built from.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

internal interface IFileTypeClassicToModernAdapter
    : IObjectRef,
      IIsDisposed
{
    PaintDotNet.FileType FileTypeClassic { get; }
}
