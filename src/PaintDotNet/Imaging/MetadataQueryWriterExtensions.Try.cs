using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// The Try forms of the query writer's calls: failure comes back as an InteropErrorInfo (the
    /// HRESULT and the exception that the writer raised) instead of being thrown. Tested as a bool,
    /// the result is true on success.
    /// </summary>
    internal static partial class MetadataQueryWriterExtensions
    {
        public static InteropErrorInfo TrySetMetadataByName(this IMetadataQueryWriter metadata, string name, object value)
        {
            try
            {
                metadata.SetMetadataByName(name, value);
                return new InteropErrorInfo(0, 0);
            }
            catch (Exception ex)
            {
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }

        /// <summary>
        /// A name that holds no value is an error (WINCODEC_ERR_PROPERTYNOTFOUND), as the native
        /// writer reports it.
        /// </summary>
        public static InteropErrorInfo TryRemoveMetadataByName(this IMetadataQueryWriter metadata, string name)
        {
            try
            {
                return metadata.RemoveMetadataByName(name)
                    ? new InteropErrorInfo(0, 0)
                    : new InteropErrorInfo(WINCODEC_ERR.WINCODEC_ERR_PROPERTYNOTFOUND, 0);
            }
            catch (Exception ex)
            {
                return new InteropErrorInfo(ex.HResult, 0, ex);
            }
        }
    }
}
