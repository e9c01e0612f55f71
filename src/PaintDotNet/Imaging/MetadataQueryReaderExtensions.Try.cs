using PaintDotNet.Interop;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The reader's format as a call, and the Try form of the reader's name listing: failure comes
    /// back as an InteropErrorInfo (the HRESULT and the exception that the reader raised) instead
    /// of being thrown.
    /// </summary>
    internal static partial class MetadataQueryReaderExtensions
    {
        /// <summary>
        /// The format of the metadata block that the reader is at (its MetadataFormat).
        /// </summary>
        public static MetadataFormat GetMetadataFormat(this IMetadataQueryReader metadata)
        {
            return metadata.MetadataFormat;
        }

        /// <summary>
        /// The names are read in full here, so a failure part way through is reported by this call
        /// and not while the caller enumerates them.
        /// </summary>
        public static InteropErrorInfo TryGetNames(this IMetadataQueryReader metadata, out IEnumerable<string>? names)
        {
            try
            {
                List<string> list = [];
                using (IEnumerator<string> namesEnum = metadata.GetNamesEnumerator())
                {
                    while (namesEnum.MoveNext())
                    {
                        list.Add(namesEnum.Current);
                    }
                }

                names = list;
                return new InteropErrorInfo(0, 0);
            }
            catch (Exception ex)
            {
                names = null;
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }
    }
}
