using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A metadata section that is changed through transactions: the changes of a transaction show in
/// the section when it commits, and not at all when it is cancelled.
/// </summary>
public interface IFileTypeMetadataSection
    : IReadOnlyFileTypeMetadataSection,
      IObjectRef,
      IInternalImpl
{
    IFileTypeMetadataSectionTransaction CreateTransaction();
}
