/*
 * The writable IPTC section. Its CreateTransaction hides the base one to return the IPTC
 * transaction type.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

public interface IFileTypeIptcMetadata
    : IReadOnlyFileTypeIptcMetadata,
      IFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeIptcMetadataTransaction CreateTransaction();
}
