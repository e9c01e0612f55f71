using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Typed helpers that turn IParsable values into strings with ToString, so they can be read back
/// later with the type's Parse.
/// </summary>
public static class FileTypePropertyBagExtensions
{
    /// <summary>
    /// Adds a key to the dictionary with the specified value.
    /// </summary>
    /// <remarks>
    /// The value is converted to a string with its ToString() implementation.
    /// </remarks>
    /// <typeparam name="T">An <see cref="IParsable{T}"/> type.</typeparam>
    public static void Add<T>(
        this IFileTypePropertyBag propertyBag,
        string key,
        in T value)
        where T : IParsable<T>
    {
        Validate.IsNotNull(propertyBag);

        // A ToString that returns null throws here, before the bag is touched.
        string valueString = value.ToString().NotNull("value.ToString()");

        // Throws if the key is already present, unlike SetItem, which overwrites.
        propertyBag.Add(key, valueString);
    }

    /// <summary>
    /// Adds a key/value to the dictionary.
    /// </summary>
    /// <remarks>
    /// The value is converted to a string with its ToString() implementation.
    /// </remarks>
    /// <typeparam name="T">An <see cref="IParsable{T}"/> type.</typeparam>
    public static void Add<T>(
        this IFileTypePropertyBag propertyBag,
        KeyValuePair<string, T> item)
        where T : IParsable<T>
    {
        propertyBag.Add(item.Key, item.Value);
    }

    /// <summary>
    /// Sets or creates a key/value to the dictionary with the specified value.
    /// </summary>
    /// <remarks>
    /// The value is converted to a string with its ToString() implementation.
    /// </remarks>
    /// <typeparam name="T">An <see cref="IParsable{T}"/> type.</typeparam>
    public static void SetItem<T>(
        this IFileTypePropertyBag propertyBag,
        string key,
        in T value)
        where T : IParsable<T>
    {
        Validate.IsNotNull(propertyBag);

        string valueString = value.ToString().NotNull("value.ToString()");

        // The indexer adds the key when it is missing and otherwise replaces the value.
        propertyBag[key] = valueString;
    }

    /// <summary>
    /// Sets or creates a key/value to the dictionary.
    /// </summary>
    /// <remarks>
    /// The value is converted to a string with its ToString() implementation.
    /// </remarks>
    /// <typeparam name="T">An <see cref="IParsable{T}"/> type.</typeparam>
    public static void SetItem<T>(
        this IFileTypePropertyBag propertyBag,
        KeyValuePair<string, T> item)
        where T : IParsable<T>
    {
        propertyBag.SetItem(item.Key, item.Value);
    }

    /// <summary>
    /// Sets a key/value in the dictionary.
    /// </summary>
    internal static void SetItem(
        this IFileTypePropertyBag propertyBag,
        CustomPropertyItem item)
    {
        propertyBag.SetItem(item.Name, item.Value);
    }

    /// <summary>
    /// Sets or creates the specified values.
    /// </summary>
    /// <typeparam name="T">An <see cref="IParsable{T}"/> type.</typeparam>
    public static void SetItems<T>(
        this IFileTypePropertyBag propertyBag,
        IEnumerable<KeyValuePair<string, T>> items)
        where T : IParsable<T>
    {
        Validate.IsNotNull(propertyBag);

        // Items are applied one by one, so a failure partway leaves the earlier items written. If
        // a key repeats, the last value wins.
        foreach (var item in items)
        {
            propertyBag.SetItem(item);
        }
    }

    /// <summary>
    /// Sets or creates the specified values in the dictionary.
    /// </summary>
    internal static void SetItems(
        this IFileTypePropertyBag propertyBag,
        IEnumerable<CustomPropertyItem> items)
    {
        foreach (var item in items)
        {
            propertyBag.SetItem(item);
        }
    }
}
