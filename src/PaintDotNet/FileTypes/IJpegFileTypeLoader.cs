/*
 * A JPEG loader that adds no members to the general file type loader.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IJpegFileTypeLoader
    : IFileTypeLoader,
      IObjectRef,
      IInternalImpl
{
}
