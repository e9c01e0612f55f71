using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The reader calls the IPTC decoders make: the IPTC keys a reader holds, a value by its key,
    /// FindReaders (the plural name of FindReader) and Name (the reader's query path, as Path).
    /// </summary>
    internal static class IptcMetadataReaderExtensions
    {
        extension(IMetadataReader reader)
        {
            public string Name => reader.Path;
        }

        internal static IEnumerable<IMetadataReader> FindReaders(this IMetadataReader metadataReader, Func<IMetadataReader, bool> predicate)
        {
            return metadataReader.FindReader(predicate);
        }

        /// <summary>
        /// An IPTC reader's IDs are the packed record and dataset numbers (ushort) or, for keys
        /// outside the numbered datasets, names; IDs of any other type are skipped.
        /// </summary>
        public static IEnumerable<IptcPropertyKey> EnumerateValueKeys(this IMetadataReader reader)
        {
            for (int i = 0, count = reader.Count; i < count; ++i)
            {
                IptcPropertyKey? key;
                using (IMetadataItem item = reader.GetItemByIndex(i))
                {
                    key = item.ID switch
                    {
                        ushort packed => new IptcPropertyKey(packed),
                        char[] chars when chars.Length > 0 => new IptcPropertyKey(new string(chars)),
                        string name when !string.IsNullOrWhiteSpace(name) => new IptcPropertyKey(name),
                        _ => null
                    };
                }

                if (key is not null)
                {
                    yield return key.Value;
                }
            }
        }

        /// <summary>
        /// The value stored under an IPTC key, looked up by the same ID form the IPTC encoder writes
        /// it with; a missing value throws.
        /// </summary>
        public static object GetValue(this IMetadataReader reader, IptcPropertyKey key)
        {
            reader.TryGetValue(null!, key.SetValueObject, out object value).ThrowIfError();
            return value;
        }
    }
}
