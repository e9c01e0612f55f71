/*
 * Reads values and nested readers out of a metadata query reader while tracking who disposes each
 * IObjectRef. A reference handed back to the caller becomes the caller's to dispose. A looked-up
 * reference that is not handed back is disposed here. FindReaders walks nested readers
 * breadth-first through GetReadersRecursively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

public static class MetadataQueryReaderExtensions
{
    /// <summary>
    /// Returns true only with a non-null value of type T, which the caller then owns. For
    /// IObjectRef targets it tries a direct cast first, then TryCreateRef, whose new reference is
    /// returned while the original is released in the finally block. Otherwise a plain type check
    /// decides. Example: a string value requested as string returns true, while a reference
    /// requested as string returns false and is disposed.
    /// </summary>
    public static bool TryGetMetadataByName<T>(
        this IMetadataQueryReader metadata,
        string name,
        [NotNullWhen(true)] out T? value)
    {
        Validate.IsNotNull(metadata);

        if (!metadata.TryGetMetadataByName(name, out var maybeValue))
        {
            value = default;
            return false;
        }

        try
        {
            if (maybeValue is null)
            {
                value = default;
                return false;
            }

            if (typeof(IObjectRef).IsAssignableFrom(typeof(T))
                && maybeValue is IObjectRef asObjectRef)
            {
                if (asObjectRef is T matchingValue)
                {
                    value = matchingValue;
                    // Clearing maybeValue hands ownership to the caller; without this, the finally
                    // block would dispose the very object being returned.
                    maybeValue = null;
                    return true;
                }
                else
                {
                    if (asObjectRef.TryCreateRef(typeof(T), out var valueRefToDispose) == true
                        && valueRefToDispose is not null)
                    {
                        value = (T)valueRefToDispose;
                        return true;
                    }
                }
            }
            
            if (maybeValue is T matchingValue2)
            {
                value = matchingValue2;
                maybeValue = null;
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }
        finally
        {
            // Runs on every exit path, so a looked-up reference that was converted, rejected or
            // left unmatched gets disposed, while cleared values are skipped.
            if (maybeValue is IObjectRef valueRefToDispose)
            {
                valueRefToDispose.Dispose();
            }
        }
    }

    /// <summary>
    /// Skips names whose lookup fails or returns null. IObjectRef values are yielded undisposed and
    /// belong to the caller. The name enumerator is disposed when iteration ends or is abandoned.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, object>> GetEntries(this IMetadataQueryReader metadata)
    {
        using var eName = metadata.EnumerateNames();
        while (eName.MoveNext())
        {
            if (metadata.TryGetMetadataByName(eName.Current!, out var maybeValue))
            {
                if (maybeValue is not null)
                {
                    yield return new(eName.Current, maybeValue);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only plain values: an entry holding an IObjectRef is disposed on the spot and not
    /// yielded.
    /// </summary>
    internal static IEnumerable<KeyValuePair<string, object>> GetValues(this IMetadataQueryReader metadata)
    {
        foreach (var pair in metadata.GetEntries())
        {
            if (pair.Value is IObjectRef valueAsRef)
            {
                valueAsRef.Dispose();
            }
            else
            {
                yield return pair;
            }
        }
    }

    internal static IEnumerable<IMetadataQueryReader> FindReaders(this IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> yieldPredicate)
    {
        return FindReaders(metadata, yieldPredicate, _ => true);
    }

    internal static IEnumerable<IMetadataQueryReader> FindReaders(this IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> yieldPredicate, Func<IMetadataQueryReader, bool> recursePredicate)
    {
        return metadata.GetReadersRecursively(yieldPredicate, recursePredicate).Select(e => e.Value);
    }

    private static IEnumerable<KeyValuePair<string, IMetadataQueryReader>> GetReadersRecursively(
        this IMetadataQueryReader metadata,
        Func<IMetadataQueryReader, bool> yieldPredicate,
        Func<IMetadataQueryReader, bool> recursePredicate)
    {
        // Because this is an iterator, these checks run only when enumeration starts, not when the
        // method is called.
        Validate.Begin()
            .IsNotNull(recursePredicate)
            .IsNotNull(yieldPredicate)
            .Check();

        var queue = new Deque<IMetadataQueryReader>();
        // The queue holds its own references from CreateRef, so disposing a dequeued reader never
        // affects the caller's metadata or any reader yielded to the caller.
        queue.Enqueue(metadata.CreateRef());

        try
        {
            while (queue.Any())
            {
                using var reader = queue.Dequeue();

                foreach (var pair in reader.GetEntries())
                {
                    if (pair.Value is IObjectRef asObjectRef)
                    {
                        if (asObjectRef.TryCreateRef<IMetadataQueryReader>() is IMetadataQueryReader valueAsReader)
                        {
                            // A reader that passes both predicates is both queued, through a
                            // separate reference, and yielded. Its children are therefore still
                            // visited after the caller disposes the yielded reader.
                            if (recursePredicate(valueAsReader))
                            {
                                queue.Enqueue(valueAsReader.CreateRef());
                            }

                            if (yieldPredicate(valueAsReader))
                            {
                                yield return KeyValuePair.Create(valueAsReader.Location, valueAsReader);
                            }
                            else
                            {
                                valueAsReader.Dispose();
                            }
                        }

                        // The entry's original reference is released whether or not it converted
                        // to a reader.
                        asObjectRef.Dispose();
                    }
                }
            }
        }
        finally
        {
            // If the caller stops early or an exception escapes, readers still waiting in the
            // queue are disposed here.
            while (queue.Any())
            {
                queue.Dequeue().Dispose();
            }
        }
    }
}
