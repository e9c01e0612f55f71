/*
 * A cursor over strings that is itself an object reference; TryGetNext's string is non-null
 * whenever it returns true.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IStringEnumeratorProxy.cs.
public interface IStringEnumerator
    : IObjectRef
{
    IStringEnumerator Clone();

    void Reset();

    int Skip(int count);

    bool TryGetNext([NotNullWhen(true)] out string value);
}
