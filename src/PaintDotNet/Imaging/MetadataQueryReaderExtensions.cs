/*
 * Reads metadata out of an IMetadataQueryReader without letting failures escape. GetNames turns
 * any error or exception from the name enumeration into a shorter sequence. GetEntries pairs each
 * name with its non-null value, and GetValues, the generic TryGetMetadataByName and
 * GetReadersRecursively all build on that lookup. GetValues disposes and drops IObjectRef values.
 * GetReadersRecursively walks nested readers depth-first, and FindReaders exposes that walk
 * without the keys. Readers yielded by the walk are not disposed here, so their lifetime is left
 * to the caller.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace PaintDotNet.Imaging
{
    internal static partial class MetadataQueryReaderExtensions
    {
        public static IEnumerable<string> GetNames(this IMetadataQueryReader metadata)
        {
            // A failed TryGetNames reports through its error info rather than throwing, and the
            // method then yields an empty sequence.
            var errorInfo = metadata.TryGetNames(out var namesEnumerable);

            if (errorInfo.IsError)
            {
                yield break;
            }
            else
            {
                IEnumerator<string> namesEnum;

                // GetEnumerator, MoveNext and Current each get their own try/catch because C#
                // forbids yield return inside a try block that has a catch clause; the yield has
                // to stay outside them.
                try
                {
                    namesEnum = namesEnumerable.GetEnumerator();
                }
                catch (Exception)
                {
                    yield break;
                }

                using (namesEnum)
                {
                    while (true)
                    {
                        bool next;

                        try
                        {
                            // An exception from MoveNext ends the sequence quietly, so names
                            // already yielded stand and the rest are lost.
                            next = namesEnum.MoveNext();
                        }
                        catch (Exception)
                        {
                            next = false;
                        }

                        if (!next)
                        {
                            break;
                        }

                        string current;

                        try
                        {
                            current = namesEnum.Current;
                        }
                        catch (Exception)
                        {
                            // A throwing Current skips only that one name, and the loop goes on
                            // with the next MoveNext.
                            continue;
                        }

                        // Null names are dropped, so every yielded name can be passed straight to
                        // a lookup.
                        if (current is not null)
                        {
                            yield return current;
                        }
                    }
                }
            }
        }

        internal static object? TryGetMetadataByName(this IMetadataQueryReader metadata, string name)
        {
            var errorInfo = metadata.TryGetMetadataByName(name, out object? value);

            if (!errorInfo)
            {
                return null;
            }

            // A null value and a failed lookup both come back as null, so callers cannot tell them
            // apart.
            return value ?? null;
        }

        /// <summary>
        /// Tries to get the value associated with <paramref name="name"/>.
        /// </summary>
        public static bool TryGetMetadataByName<T>(this IMetadataQueryReader metadata, string name, out T value)
        {
            // Any fetched IObjectRef is disposed in the finally block whatever the outcome, so an
            // IObjectRef result has to be a separate reference.
            object? metadataByName = metadata.TryGetMetadataByName(name);

            try
            {
                if (metadataByName is null)
                {
                    value = default!;
                    return false;
                }

                // When T is an IObjectRef type, TryCreateRef makes a new reference of type T. It
                // outlives the disposal of the fetched object in the finally block.
                if (typeof(IObjectRef).IsAssignableFrom(typeof(T)))
                {
                    if (metadataByName is IObjectRef objectRef)
                    {
                        if (objectRef.TryCreateRef(typeof(T), out IObjectRef? valueAsObjRef) == true &&
                            valueAsObjRef is not null)
                        {
                            value = (T)(object)valueAsObjRef;
                            return true;
                        }
                    }
                }

                // Otherwise a plain type test decides; for example, a boxed ushort with T = ushort
                // succeeds, while T = int fails and returns false with a default value.
                if (metadataByName is T typedValue)
                {
                    value = typedValue;
                    return true;
                }

                value = default!;
                return false;
            }
            finally
            {
                (metadataByName as IObjectRef)?.Dispose();
            }
        }

        /// <summary>
        /// Only non-IObjectRef values come through. Each IObjectRef entry is disposed here at the
        /// moment it is skipped.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, object>> GetValues(this IMetadataQueryReader metadata)
        {
            foreach (var kvp in metadata.GetEntries())
            {
                if (kvp.Value is IObjectRef objectRef)
                {
                    objectRef.Dispose();
                }
                else
                {
                    yield return kvp;
                }
            }
        }

        internal static IEnumerable<IMetadataQueryReader> FindReaders(this IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> yieldPredicate)
        {
            // The recursion predicate always returns true, so every nested reader is descended
            // into and only the yield predicate filters.
            return metadata.FindReaders(yieldPredicate, r => true);
        }

        internal static IEnumerable<IMetadataQueryReader> FindReaders(this IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> yieldPredicate, Func<IMetadataQueryReader, bool> recursePredicate)
        {
            // The keys from the walk are discarded, leaving just the readers in walk order.
            return metadata.GetReadersRecursively(yieldPredicate, recursePredicate).Select(e => e.Value);
        }

        public static IEnumerable<KeyValuePair<string, object>> GetEntries(this IMetadataQueryReader metadata)
        {
            foreach (string name in metadata.GetNames())
            {
                object? value = metadata.TryGetMetadataByName(name);

                if (value is not null)
                {
                    // Values are passed on as fetched, so any IObjectRef inside an entry reaches
                    // the caller undisposed.
                    yield return Collections.KeyValuePairUtil.Create(name, value);
                }
            }
        }

        /// <summary>
        /// Pre-order: a reader is yielded before its children. The two predicates act
        /// independently, so a reader can be searched without being yielded or yielded without
        /// being searched.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, IMetadataQueryReader>> GetReadersRecursively(this IMetadataQueryReader metadata, Func<IMetadataQueryReader, bool> yieldPredicate, Func<IMetadataQueryReader, bool> recursePredicate)
        {
            foreach (var item in metadata.GetEntries())
            {
                if (item.Value is IMetadataQueryReader metadataReader)
                {
                    if (yieldPredicate(metadataReader))
                    {
                        yield return new KeyValuePair<string, IMetadataQueryReader>(item.Key, metadataReader);
                    }

                    if (recursePredicate(metadataReader))
                    {
                        foreach (var childKvp in metadataReader.GetReadersRecursively(yieldPredicate, recursePredicate))
                        {
                            var value = childKvp.Value;
                            // The key is the child's name within its own parent, not a path from
                            // the root reader.
                            yield return new KeyValuePair<string, IMetadataQueryReader>(childKvp.Key, value);
                        }
                    }
                }
            }
        }
    }
}
