/*
 * Presents a custom key/value metadata section through the read-only section wrapper base,
 * forwarding every lookup, enumeration and snapshot call to the wrapped InnerRef.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeCustomMetadataWrapper(IReadOnlyFileTypeCustomMetadata innerRef)
    : ReadOnlyFileTypeMetadataSectionWrapper<IReadOnlyFileTypeCustomMetadata>(innerRef), IReadOnlyFileTypeCustomMetadata
{
    public int Count => InnerRef.Count;
    public IEnumerable<CustomPropertyItem> Items => InnerRef.Items;
    public IEnumerable<string> Keys => InnerRef.Keys;
    public IEnumerable<string> Values => InnerRef.Values;
    /// <summary>
    /// Goes through the inner object's IReadOnlyDictionary&lt;string, string&gt; indexer by an
    /// explicit cast, so an absent key behaves as that indexer does.
    /// </summary>
    public string this[string key] => ((IReadOnlyDictionary<string, string>)InnerRef)[key];
    public bool ContainsKey(string key) => InnerRef.ContainsKey(key);
    public bool TryGetValue(string key, [MaybeNullWhen(false)] out string value) => InnerRef.TryGetValue(key, out value);
    public ImmutableDictionary<string, string> GetSnapshot() => InnerRef.GetSnapshot();
    /// <summary>
    /// The clone is not wrapped; callers get the inner object's result typed as the writable
    /// IFileTypeCustomMetadata.
    /// </summary>
    public override IFileTypeCustomMetadata Clone() => InnerRef.Clone();
    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => InnerRef.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
