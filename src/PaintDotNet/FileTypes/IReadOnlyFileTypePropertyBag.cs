using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.FileTypes;

/// <summary>
/// String values under string keys, such as the save options a loader found in a file.
/// </summary>
public interface IReadOnlyFileTypePropertyBag
    : IReadOnlyDictionary<string, string>
{
    ImmutableDictionary<string, string> GetSnapshot();
}
