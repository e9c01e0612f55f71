using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

/// <summary>
/// A read-only view that reads each element of the source as a TTo without converting it: the
/// first sizeof(TTo) bytes of the TFrom are taken as the TTo. It suits records whose leading fields
/// are laid out as the smaller record (a pen record that starts with the plain pointer record).
/// The view reads the source live; it copies nothing.
/// </summary>
internal sealed class ReadOnlyReinterpretList<TFrom, TTo>
    : IReadOnlyList<TTo>
    where TFrom : unmanaged
    where TTo : unmanaged
{
    private readonly IReadOnlyList<TFrom> source;

    public ReadOnlyReinterpretList(IReadOnlyList<TFrom> source)
    {
        ArgumentNullException.ThrowIfNull(source);

        if (Unsafe.SizeOf<TTo>() > Unsafe.SizeOf<TFrom>())
        {
            throw new ArgumentException($"{typeof(TTo).Name} is larger than {typeof(TFrom).Name}");
        }

        this.source = source;
    }

    public int Count => this.source.Count;

    public TTo this[int index]
    {
        get
        {
            TFrom item = this.source[index];
            return Unsafe.As<TFrom, TTo>(ref item);
        }
    }

    public IEnumerator<TTo> GetEnumerator()
    {
        int count = this.source.Count;
        for (int i = 0; i < count; ++i)
        {
            yield return this[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
