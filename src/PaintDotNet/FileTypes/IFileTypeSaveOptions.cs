using System;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The options of a save, which can be written to and read from a property bag (so that they are
/// kept in the settings and in the file).
/// </summary>
public interface IFileTypeSaveOptions
    : ICloneable
{
    void SerializeTo(IFileTypePropertyBag output);

    void DeserializeFrom(IReadOnlyFileTypePropertyBag input);

    new IFileTypeSaveOptions Clone();
}
