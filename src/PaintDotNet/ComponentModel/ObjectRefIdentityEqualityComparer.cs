using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Compares object references by the object they finally refer to: a proxy equals the object it
/// wraps and every other proxy of it, whatever the objects' own Equals says.
/// </summary>
internal sealed class ObjectRefIdentityEqualityComparer
    : IEqualityComparer<IObjectRef>
{
    public static ObjectRefIdentityEqualityComparer Instance { get; } = new();

    private ObjectRefIdentityEqualityComparer()
    {
    }

    public bool Equals(IObjectRef? x, IObjectRef? y)
    {
        if (x is null || y is null)
        {
            return x is null && y is null;
        }

        return ReferenceEquals(x.GetInnermostRef(), y.GetInnermostRef());
    }

    public int GetHashCode(IObjectRef obj)
    {
        return RuntimeHelpers.GetHashCode(obj.GetInnermostRef());
    }
}

/// <summary>
/// <see cref="ObjectRefIdentityEqualityComparer"/> for keys of one interface type.
/// </summary>
internal sealed class ObjectRefIdentityEqualityComparer<T>
    : IEqualityComparer<T>
    where T : class, IObjectRef
{
    public static ObjectRefIdentityEqualityComparer<T> Instance { get; } = new();

    private ObjectRefIdentityEqualityComparer()
    {
    }

    public bool Equals(T? x, T? y) => ObjectRefIdentityEqualityComparer.Instance.Equals(x, y);

    public int GetHashCode(T obj) => ObjectRefIdentityEqualityComparer.Instance.GetHashCode(obj);
}
