/*
 * Keeps string key/value metadata in one property bag and raises Changed after each mutating call,
 * SetItems being the only mutator that stays silent. Reads go straight to the bag and also satisfy
 * the read-only dictionary interface through explicit members. GetSnapshot and SetSnapshot move
 * the whole contents as an immutable dictionary: a transaction copies its owner's snapshot when
 * created and writes it back on commit. Subclasses decide IsReadOnly.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Shared storage and change notification for custom metadata; mutators are protected so only
/// writable subclasses expose them.
/// </summary>
internal abstract class FileTypeCustomMetadataBase : RefTrackedObject, IReadOnlyFileTypeCustomMetadata
{
    /// <summary>
    /// The only storage; it is never replaced, so whole-content swaps go through SetSnapshot
    /// instead.
    /// </summary>
    private readonly FileTypePropertyBag bag;

    protected FileTypeCustomMetadataBase()
        => this.bag = [];

    protected FileTypeCustomMetadataBase(IEnumerable<KeyValuePair<string, string>> items)
        => this.bag = new(items);

    protected FileTypeCustomMetadataBase(ImmutableDictionary<string, string> snapshot)
        => this.bag = new(snapshot);

    public event EventHandler? Changed;
    /// <summary>
    /// Virtual so a subclass can react to every change the mutators below report.
    /// </summary>
    protected virtual void OnChanged() => this.Changed.Raise(this);

    public FileTypeMetadataSectionKind Kind => FileTypeMetadataSectionKind.Custom;

    public abstract bool IsReadOnly { get; }

    public int Count => this.bag.Count;

    /// <summary>
    /// Deferred LINQ projection: each enumeration reads the bag again, so it reflects later edits
    /// rather than a copy.
    /// </summary>
    public IEnumerable<CustomPropertyItem> Items =>
        this.bag.Select(kvp => new CustomPropertyItem(kvp.Key, kvp.Value));

    protected ICollection<string> Keys => this.bag.Keys;

    IEnumerable<string> IReadOnlyDictionary<string, string>.Keys => this.Keys;

    protected ICollection<string> Values => this.bag.Values;

    IEnumerable<string> IReadOnlyDictionary<string, string>.Values => this.Values;

    protected string this[string key]
    {
        get => this.bag[key];
        set
        {
            this.bag[key] = value;
            // Changed is raised after every mutation, including ones that alter nothing.
            this.OnChanged();
        }
    }

    /// <summary>
    /// Gives interface callers read access while the setter stays protected.
    /// </summary>
    string IReadOnlyDictionary<string, string>.this[string key] => this.bag[key];

    public ImmutableDictionary<string, string> GetSnapshot()
    {
        return this.bag.GetSnapshot();
    }

    /// <summary>
    /// Replaces all pairs at once and raises Changed a single time, not once per key.
    /// </summary>
    protected void SetSnapshot(ImmutableDictionary<string, string> snapshot)
    {
        this.bag.SetSnapshot(snapshot);
        this.OnChanged();
    }

    protected void Add(string key, string value)
    {
        this.bag.Add(key, value);
        this.OnChanged();
    }

    protected void Add(KeyValuePair<string, string> item)
    {
        this.bag.Add(item);
        this.OnChanged();
    }

    protected void Clear()
    {
        this.bag.Clear();
        this.OnChanged();
    }

    public bool Contains(KeyValuePair<string, string> item) => this.bag.Contains(item);

    public bool ContainsKey(string key) => this.bag.ContainsKey(key);

    public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex) => this.bag.CopyTo(array, arrayIndex);

    protected bool Remove(KeyValuePair<string, string> item)
    {
        var result = this.bag.Remove(item);
        // Raised even when nothing was removed.
        this.OnChanged();
        return result;
    }

    protected bool Remove(string key)
    {
        var result = this.bag.Remove(key);
        this.OnChanged();
        return result;
    }

    /// <summary>
    /// Changed is raised even when keys is empty and nothing was removed.
    /// </summary>
    protected void RemoveKeys(IEnumerable<string> keys)
    {
        // Removes through the key collection; Changed is raised once after all keys.
        foreach (var key in keys)
        {
            this.bag.Keys.Remove(key);
        }
        this.OnChanged();
    }

    /// <summary>
    /// Overwrites or adds each pair without raising Changed.
    /// </summary>
    protected void SetItems(IEnumerable<KeyValuePair<string, string>> items)
    {
        // Assignment rather than Add, so an existing key is overwritten and duplicate keys in
        // items do not throw; with ("a","1") then ("a","2"), "a" ends as "2".
        foreach (var kvp in items)
        {
            this.bag[kvp.Key] = kvp.Value;
        }
    }

    public bool TryGetValue(string key, [NotNullWhen(true)] out string value)
    {
        return this.bag.TryGetValue(key, out value);
    }

    /// <summary>
    /// The clone is always a read-only FileTypeCustomMetadata, even when taken from a transaction.
    /// </summary>
    public IFileTypeCustomMetadata Clone() => new FileTypeCustomMetadata(this);

    /// <summary>
    /// Returns the same read-only copy as the public Clone.
    /// </summary>
    object ICloneable.Clone() => this.Clone();

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => this.bag.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    /// <summary>
    /// Calling this always throws NotSupportedException.
    /// </summary>
    void IInternalImpl.InternalImplementationOnly()
    {
        throw new NotSupportedException();
    }
}
