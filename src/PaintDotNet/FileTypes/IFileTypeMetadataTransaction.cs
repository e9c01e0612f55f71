using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A batch of changes to metadata; Commit applies them, Cancel drops them.
/// </summary>
public interface IFileTypeMetadataTransaction
    : IObjectRef,
      IInternalImpl
{
    void Cancel();

    void Commit();
}
