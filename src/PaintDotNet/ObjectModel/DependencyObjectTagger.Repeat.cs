using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace PaintDotNet.ObjectModel;

/// <summary>
/// Provides the ability to store strongly-typed read-only attached data
/// in an instance of DependencyObject.
/// </summary>
internal static class DependencyObjectTagger
{
    /// <summary>
    /// Defines the only <see cref="DependencyPropertyKey"/> needed to store our attached data.
    /// </summary>
    private static readonly DependencyPropertyKey TagsPropertyKey
        = DependencyProperty.RegisterAttachedReadOnly(
            "Tags",
            typeof(Dictionary<DependencyObjectTagKey, object>),
            typeof(DependencyObjectTagger),
            new PropertyMetadata(null));

    /// <summary>
    /// Determines if a tag is already set on a given dependency object.
    /// </summary>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The key to check for.</param>
    /// <returns>True if the tag is set, otherwise false.</returns>
    public static bool IsSet(DependencyObject target, DependencyObjectTagKey key)
    {
        // A tag stored with a null value still counts as set.
        return TryGet(target, key, out _);
    }

    /// <summary>
    /// Sets a tag on a dependency object.
    /// </summary>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The tag key.</param>
    /// <param name="value">The tag value.</param>
    /// <remarks>
    /// If a tag already is set with the same tag name, an exception will be thrown.
    /// </remarks>
    public static void Set(DependencyObject target, DependencyObjectTagKey key, object? value)
    {
        // The null default means every object starts without a dictionary. A non-null default
        // would be one instance shared by all objects.
        var tags = (Dictionary<DependencyObjectTagKey, object>?)target.GetValue(TagsPropertyKey.DependencyProperty);
        if (tags is null)
        {
            // Created on the first Set only, so untagged objects carry no dictionary. Only this
            // class holds the key, so nothing else can replace it.
            tags = [];
            target.SetValue(TagsPropertyKey, tags);
        }

        // Keys compare by reference, since neither key class overrides Equals, so keys from
        // separate Create calls never collide. Add throws ArgumentException for a key already
        // present.
        tags.Add(key, value);
    }

    /// <summary>
    /// Sets a strongly-typed tag on a dependency object.
    /// </summary>
    /// <typeparam name="T">The tag value type.</typeparam>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The tag key.</param>
    /// <param name="value">The tag value.</param>
    /// <remarks>
    /// If a tag already is set with the same tag name, an exception will be thrown.
    /// </remarks>
    public static void Set<T>(DependencyObject target, DependencyObjectTagKey<T> key, T value)
    {
        // The generic key ensures a value stored through this overload is a T.
        Set(target, (DependencyObjectTagKey)key, (object?)value);
    }

    /// <summary>
    /// Gets a tag from a dependency object.
    /// </summary>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The tag key.</param>
    /// <param name="value">The tag value.</param>
    /// <returns>True if the tag exists, otherwise false.</returns>
    public static bool TryGet(DependencyObject target, DependencyObjectTagKey key, out object? value)
    {
        var tags = (Dictionary<DependencyObjectTagKey, object>?)target.GetValue(TagsPropertyKey.DependencyProperty);

        if (tags is null)
        {
            value = null;
            return false;
        }

        return tags.TryGetValue(key, out value);
    }

    /// <summary>
    /// Gets a strongly-typed tag from a dependency object.
    /// </summary>
    /// <typeparam name="T">The tag value type.</typeparam>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The tag key.</param>
    /// <param name="value">The tag value.</param>
    /// <returns>True if the tag exists, otherwise false.</returns>
    public static bool TryGet<T>(DependencyObject target, DependencyObjectTagKey<T> key, [MaybeNullWhen(true)] out T value)
    {
        if (!TryGet(target, key, out object? boxedValue))
        {
            value = default!;
            return false;
        }

        // A value stored under this key through the untyped Set may be of another type, and the
        // cast then throws InvalidCastException. A stored null throws NullReferenceException for
        // non-nullable value types.
        value = (T)boxedValue!;
        return true;
    }

    /// <summary>
    /// Removes a tag from a dependency object.
    /// </summary>
    /// <param name="target">The dependency object.</param>
    /// <param name="key">The tag key.</param>
    /// <returns>True if the tag existed and was removed, otherwise false.</returns>
    public static bool Remove(DependencyObject target, DependencyObjectTagKey key)
    {
        var tags = (Dictionary<DependencyObjectTagKey, object>?)target.GetValue(TagsPropertyKey.DependencyProperty);

        if (tags is null)
        {
            return false;
        }

        // The dictionary stays attached even after its last tag is removed.
        return tags.Remove(key);
    }
}

/// <summary>
/// Defines a tag key used by DependencyObjectTagger.
/// </summary>
/// <remarks>
/// Create instances of this class using the static methods
/// {@link DependencyObjectTagKey.Create} and
/// {@link DependencyObjectTagKey.Create&lt;T&gt;}.
/// </remarks>
internal abstract class DependencyObjectTagKey
{
    /// <summary>
    /// Creates a new tag key without type information.
    /// </summary>
    public static DependencyObjectTagKey Create() => DependencyObjectTagKey<object>.Create();

    /// <summary>
    /// Creates a new tag key with strong type information.
    /// </summary>
    /// <typeparam name="T">The type of the data this tag will store.</typeparam>
    public static DependencyObjectTagKey<T> Create<T>() => DependencyObjectTagKey<T>.Create();

    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    protected DependencyObjectTagKey()
    {
    }
}

/// <summary>
/// Defines a strongly-typed tag key used by DependencyObjectTagger.
/// </summary>
/// <typeparam name="T">The type of the data this tag will store.</typeparam>
internal sealed class DependencyObjectTagKey<T> : DependencyObjectTagKey
{
    /// <summary>
    /// Constructs an instance of this class.
    /// </summary>
    private DependencyObjectTagKey()
    {
    }

    /// <summary>
    /// Creates a new tag key with strong type information.
    /// </summary>
    internal static DependencyObjectTagKey<T> Create() => new();
}
