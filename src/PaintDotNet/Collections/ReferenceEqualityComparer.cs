using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

/// <summary>
/// Compares items of one reference type by identity, whatever their own Equals and GetHashCode say.
/// </summary>
internal sealed class ReferenceEqualityComparer<T>
    : IEqualityComparer<T>
    where T : class
{
    public static ReferenceEqualityComparer<T> Instance { get; } = new();

    private ReferenceEqualityComparer()
    {
    }

    public bool Equals(T? x, T? y)
    {
        return ReferenceEquals(x, y);
    }

    public int GetHashCode(T obj)
    {
        return RuntimeHelpers.GetHashCode(obj);
    }
}
