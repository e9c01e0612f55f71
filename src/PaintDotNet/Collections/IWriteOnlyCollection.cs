namespace PaintDotNet.Collections;

/// <summary>
/// A collection that can only be added to: handed to code that gathers items, which should neither
/// read nor remove what others gathered.
/// </summary>
internal interface IWriteOnlyCollection<in T>
{
    void Add(T item);
}
