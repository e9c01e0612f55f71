/*
 * Compares arrays by element contents rather than by reference, with the shared Instance used as a
 * key comparer.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Collections;

internal sealed class ArraySequenceEqualityComparer<T> : IEqualityComparer<T[]>
{
    private ArraySequenceEqualityComparer()
    {
    }

    public static readonly ArraySequenceEqualityComparer<T> Instance = new();

    public bool Equals(T[]? x, T[]? y)
    {
        if (x == y)
        {
            return true;
        }
        else if (x is null || y is null)
        {
            return false;
        }
        else
        {
            return x.AsSpan().SequenceEqual(y);
        }
    }

    public int GetHashCode([DisallowNull] T[] obj)
    {
        HashCode hash = new();
        hash.Add(obj.Length);
        // Byte arrays are hashed as one raw span, and other element types are added one element at
        // a time.
        if (typeof(T) == typeof(byte))
        {
            hash.AddBytes(((byte[])(object)obj).AsSpan());
        }
        else
        {
            hash.AddRange(obj);
        }

        return hash.ToHashCode();
    }
}
