using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A file type that stands for another one (to rename it or change its options).
/// </summary>
public interface IFileTypeWrapper
    : IObjectRef
{
    IFileType InnerFileType { get; }
}
