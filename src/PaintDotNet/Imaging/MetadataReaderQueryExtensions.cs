using PaintDotNet.ComponentModel;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

/// <summary>
/// A metadata reader's vendor and schema as strings, and its nested readers by query name.
/// </summary>
internal static class MetadataReaderQueryExtensions
{
    extension(IMetadataReader reader)
    {
        /// <summary>
        /// The GUID of the vendor of the reader's handler.
        /// </summary>
        public string Vendor
        {
            get
            {
                using IMetadataHandlerInfo handlerInfo = reader.HandlerInfo;
                return handlerInfo.Vendor.Guid.ToString("B");
            }
        }

        /// <summary>
        /// The GUID of the metadata format (schema) the reader holds.
        /// </summary>
        public string? FixedSchema => reader.MetadataFormat.Guid.ToString("B");

        /// <summary>
        /// The reader at a query path, "/" followed by the query names of nested readers
        /// ("/xmp", "/ifd/exif"): the reader itself when the path names it, else the readers held
        /// as its items' values, searched in order. A path that names no reader is an error, as
        /// with the imaging factory's query readers. The reader returned is a new reference.
        /// </summary>
        public IMetadataReader GetMetadataByName(string name)
        {
            IMetadataReader? result = TryGetMetadataByName(reader, name);
            if (result is null)
            {
                throw new KeyNotFoundException($"No metadata reader at '{name}'");
            }

            return result;
        }
    }

    private static IMetadataReader? TryGetMetadataByName(IMetadataReader reader, string name)
    {
        string[] parts = name.Split('/', System.StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return null;
        }

        if (reader.Path.IsEqualTo("/" + parts[0]))
        {
            if (parts.Length == 1)
            {
                return reader.CreateRef<IMetadataReader>();
            }

            return TryGetChild(reader, parts, 1);
        }

        return TryGetChild(reader, parts, 0);
    }

    private static IMetadataReader? TryGetChild(IMetadataReader reader, string[] parts, int index)
    {
        int count = reader.Count;
        for (int i = 0; i < count; ++i)
        {
            using IMetadataItem item = reader.GetItemByIndex(i);
            if (item.Value is IMetadataReader child && child.Path.IsEqualTo("/" + parts[index]))
            {
                if (index == parts.Length - 1)
                {
                    return child.CreateRef<IMetadataReader>();
                }

                IMetadataReader? found = TryGetChild(child, parts, index + 1);
                if (found is not null)
                {
                    return found;
                }
            }
        }

        return null;
    }
}
