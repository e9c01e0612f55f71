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
    }
}
