using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

public static class EffectPropertyAccessorExtensions
{
    /// <summary>
    /// Sets a list-valued property from a span; the values are copied.
    /// </summary>
    public static void SetValue<T>(this EffectPropertyAccessor<IReadOnlyList<T>> accessor, ReadOnlySpan<T> values)
    {
        accessor.SetValue(values.ToArray());
    }
}
