/*
 * Wraps the application's host for the JPEG XL bundle, so the bundle sees the inner host's
 * services plus the ones added by JpegXLFileTypeServiceProvider.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.FileTypes.JpegXL;
using PaintDotNet.Windows;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Provides services to JpegXLFileType.
    /// </summary>
    internal sealed class JpegXLFileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IFileTypeServiceProvider services;

        /// <summary>
        /// The chained provider is built once here, and Services returns that same instance on
        /// every call.
        /// </summary>
        public JpegXLFileTypeHost(IFileTypeHost innerHost)
        {
            this.innerHost = Validate.IsNotNull(innerHost, nameof(innerHost));
            this.services = new JpegXLFileTypeServiceProvider(this.innerHost.Services);
        }

        public IFileTypeServiceProvider Services => services;
    }
}
