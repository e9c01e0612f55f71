using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A property bag that can be changed. The members that both dictionary interfaces have are
/// declared again here, so that calls on the bag are not ambiguous.
/// </summary>
public interface IFileTypePropertyBag
    : IReadOnlyFileTypePropertyBag,
      IDictionary<string, string>
{
    new string this[string key] { get; set; }

    new ICollection<string> Keys { get; }

    new ICollection<string> Values { get; }

    new int Count { get; }

    new bool ContainsKey(string key);

    new bool TryGetValue(string key, [MaybeNullWhen(false)] out string value);

    void SetSnapshot(ImmutableDictionary<string, string> snapshot);
}
