/*
 * Adds the JPEG XL localized strings to the services offered to the bundle, layered over the inner
 * provider that is handed to the base.
 */
using PaintDotNet.FileTypes.JpegXL;
using PaintDotNet.Fundamentals;
using System;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Provides services to the JpegXLFileType.
    /// </summary>
    internal sealed class JpegXLFileTypeServiceProvider
        : ChainedFileTypeServiceProviderBase
    {
        public JpegXLFileTypeServiceProvider(IFileTypeServiceProvider innerServices)
            : base(innerServices)
        {
        }

        /// <summary>
        /// Requests for either strings interface, the current one or the one in PaintDotNet.JpegXL,
        /// get a new JpegXLFileTypeStrings each time; any other type yields null.
        /// </summary>
        protected override object? TryCreateService(Type serviceType)
        {
            if (serviceType == typeof(IJpegXLFileTypeStrings)
                || serviceType == typeof(PaintDotNet.JpegXL.IJpegXLFileTypeStrings))
            {
                return new JpegXLFileTypeStrings();
            }
            else
            {
                return null;
            }
        }
    }
}
