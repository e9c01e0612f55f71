using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Forwards each string enumerator operation to the wrapped reference after a disposal check.
/// </summary>
public interface IStringEnumerator
    : IObjectRef
{
    IStringEnumerator Clone();

    void Reset();

    int Skip(int count);

    bool TryGetNext([NotNullWhen(true)] out string value);
}
