using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A batch of changes to one metadata section.
/// </summary>
public interface IFileTypeMetadataSectionTransaction
    : IFileTypeMetadataTransaction,
      IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// Removes every item of the section.
    /// </summary>
    void Clear();

    /// <summary>
    /// Makes the section's items those of the source, which must be a section of the same kind.
    /// </summary>
    void ReplaceFrom(IReadOnlyFileTypeMetadataSection source);
}
