/*
 * A cursor over object references that is itself an object reference; TryGetNext's value is
 * non-null whenever it returns true.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IObjectRefEnumeratorProxy.cs.
public interface IObjectRefEnumerator
    : IObjectRef
{
    IObjectRefEnumerator Clone();

    void Reset();

    int Skip(int count);

    bool TryGetNext([NotNullWhen(true)] out IObjectRef value);
}
