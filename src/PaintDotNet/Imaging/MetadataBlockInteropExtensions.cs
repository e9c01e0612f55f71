using System;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The older error-returning forms of the block readers' and writers' index calls, which the
    /// metadata coders still use: a failure comes back as the error info instead of a throw.
    /// </summary>
    internal static class MetadataBlockInteropExtensions
    {
        public static InteropErrorInfo TryGetReaderByIndex(this IMetadataBlockReader blockReader, int index, out IMetadataReader value)
        {
            try
            {
                value = blockReader.GetReaderByIndex(index);
                return default;
            }
            catch (Exception ex)
            {
                value = null!;
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }

        public static InteropErrorInfo TryGetWriterByIndex(this IMetadataBlockWriter blockWriter, int index, out IMetadataWriter value)
        {
            try
            {
                value = blockWriter.GetWriterByIndex(index);
                return default;
            }
            catch (Exception ex)
            {
                value = null!;
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }

        /// <summary>
        /// The older error-returning form of the reader's item-by-index call: the item's schema, ID
        /// and value come out separately, and the caller takes ownership of them.
        /// </summary>
        public static InteropErrorInfo TryGetValueByIndex(this IMetadataReader reader, int index, out object? schema, out object? id, out object? value)
        {
            try
            {
                IMetadataItem item = reader.GetItemByIndex(index);
                schema = item.Schema;
                id = item.ID;
                value = item.Value;
                return default;
            }
            catch (Exception ex)
            {
                schema = null;
                id = null;
                value = null;
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }

        /// <summary>
        /// The reader's TryGetValue once returned an error info and now returns whether the value
        /// was found; a value that is not found is the "property not found" error the native
        /// reader reports.
        /// </summary>
        public static void ThrowIfError(this bool found)
        {
            if (!found)
            {
                new InteropErrorInfo(TerraFX.Interop.Windows.Windows.WINCODEC_ERR_PROPERTYNOTFOUND, 0).ThrowIfError();
            }
        }
    }
}
