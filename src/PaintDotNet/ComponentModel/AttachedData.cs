using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Values attached to existing objects under keys. The objects are held weakly: what is attached to
/// an object lives as long as the object does. Keys and objects compare by reference.
/// </summary>
internal static class AttachedData
{
    private static readonly ConditionalWeakTable<object, ConcurrentDictionary<object, object?>> table = new();

    private static ConcurrentDictionary<object, object?>? TryGetDictionary(object instance, object key)
    {
        ArgumentNullException.ThrowIfNull(instance);
        ArgumentNullException.ThrowIfNull(key);
        return table.TryGetValue(instance, out ConcurrentDictionary<object, object?>? dictionary) ? dictionary : null;
    }

    private static ConcurrentDictionary<object, object?> GetDictionary(object instance, object key)
    {
        ArgumentNullException.ThrowIfNull(instance);
        ArgumentNullException.ThrowIfNull(key);
        return table.GetValue(instance, static _ => new ConcurrentDictionary<object, object?>(ReferenceEqualityComparer.Instance));
    }

    /// <summary>The value attached under the key; false when there is none.</summary>
    public static bool TryGetValue(object instance, object key, out object? value)
    {
        ConcurrentDictionary<object, object?>? dictionary = TryGetDictionary(instance, key);
        if (dictionary is null)
        {
            value = null;
            return false;
        }

        return dictionary.TryGetValue(key, out value);
    }

    /// <summary>The value attached under the key when there is one and it is a <typeparamref name="T"/>.</summary>
    public static bool TryGetValue<T>(object instance, object key, [MaybeNullWhen(false)] out T value)
    {
        if (TryGetValue(instance, key, out object? obj) && obj is T result)
        {
            value = result;
            return true;
        }

        value = default;
        return false;
    }

    /// <summary>Attaches the value under the key, replacing what was there.</summary>
    public static void SetValue(object instance, object key, object? value)
    {
        GetDictionary(instance, key)[key] = value;
    }

    /// <summary>Removes the value attached under the key; false when there was none.</summary>
    public static bool RemoveValue(object instance, object key)
    {
        ConcurrentDictionary<object, object?>? dictionary = TryGetDictionary(instance, key);
        return dictionary is not null && dictionary.TryRemove(key, out _);
    }

    /// <summary>
    /// The value attached under the key, or else the one that the factory makes from the instance,
    /// which is then attached. The factory runs at most once per instance and key: the first value
    /// stays.
    /// </summary>
    public static object GetOrSetValue(object instance, object key, Func<object, object> valueFactory)
    {
        ArgumentNullException.ThrowIfNull(valueFactory);
        return GetOrSetValue(instance, key, valueFactory, static (inst, factory) => factory(inst));
    }

    /// <summary>As the other form, with an argument handed to the factory beside the instance.</summary>
    public static object GetOrSetValue<TArg>(object instance, object key, TArg arg, Func<object, TArg, object> valueFactory)
    {
        ArgumentNullException.ThrowIfNull(valueFactory);
        ConcurrentDictionary<object, object?> dictionary = GetDictionary(instance, key);
        if (dictionary.TryGetValue(key, out object? existing) && existing is not null)
        {
            return existing;
        }

        lock (dictionary)
        {
            if (dictionary.TryGetValue(key, out existing) && existing is not null)
            {
                return existing;
            }

            object value = valueFactory(instance, arg) ?? throw new InvalidOperationException("The value factory returned null");
            dictionary[key] = value;
            return value;
        }
    }

    /// <summary>As the other forms, with a factory that needs nothing and the value's own type.</summary>
    public static T GetOrSetValue<T>(object instance, object key, Func<T> valueFactory)
        where T : class
    {
        ArgumentNullException.ThrowIfNull(valueFactory);
        return (T)GetOrSetValue(instance, key, valueFactory, static (_, factory) => factory());
    }
}
