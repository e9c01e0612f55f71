using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Stores enum values through ParsableEnum so they go through the IParsable-based extensions and
/// are written as text.
/// </summary>
public static class FileTypePropertyBagEnumExtensions
{
    /// <summary>
    /// Adds a key to the dictionary with the specified enum value.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    public static void Add<TEnum>(
        this IFileTypePropertyBag propertyBag,
        string key,
        TEnum value)
        where TEnum : struct, Enum
    {
        Validate.IsNotNull(propertyBag);

        // Add throws if the key already exists; use SetItem to overwrite.
        propertyBag.Add(key, new ParsableEnum<TEnum>(value));
    }

    /// <summary>
    /// Adds a value to the dictionary.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    public static void Add<TEnum>(
        this IFileTypePropertyBag propertyBag,
        KeyValuePair<string, TEnum> item)
        where TEnum : struct, Enum
    {
        propertyBag.Add(item.Key, item.Value);
    }

    /// <summary>
    /// Sets or creates a key/value to the dictionary with the specified enum value.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    public static void SetItem<TEnum>(
        this IFileTypePropertyBag propertyBag,
        string key,
        TEnum value)
        where TEnum : struct, Enum
    {
        Validate.IsNotNull(propertyBag);

        propertyBag.SetItem(key, new ParsableEnum<TEnum>(value));
    }

    /// <summary>
    /// Sets or creates a key/value in the dictionary.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    public static void SetItem<TEnum>(
        this IFileTypePropertyBag propertyBag,
        KeyValuePair<string, TEnum> item)
        where TEnum : struct, Enum
    {
        propertyBag.SetItem(item.Key, item.Value);
    }

    /// <summary>
    /// Sets or creates the specified values.
    /// </summary>
    /// <typeparam name="TEnum">An enum type.</typeparam>
    public static void SetItems<TEnum>(
        this IFileTypePropertyBag propertyBag,
        IEnumerable<KeyValuePair<string, TEnum>> items)
        where TEnum : struct, Enum
    {
        // Each enum is wrapped before the generic SetItems runs, so all items share one conversion
        // path. Items already applied stay set if a later item throws.
        propertyBag.SetItems(items.Select(i => KeyValuePair.Create(i.Key, new ParsableEnum<TEnum>(i.Value))));
    }
}
