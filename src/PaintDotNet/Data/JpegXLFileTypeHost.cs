/*
 * Decorates an existing file type host so that it exposes the inner host's services behind a
 * provider that adds JPEG XL strings.
 */
using System;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Data
{
    internal sealed class JpegXLFileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IServiceProvider services;

        public JpegXLFileTypeHost(IFileTypeHost innerHost)
        {
            this.innerHost = innerHost.IsNotNull(nameof(innerHost));
            this.services = new JpegXLFileTypeServiceProvider(this.innerHost.Services);
        }

        public IServiceProvider Services => this.services;
    }
}
