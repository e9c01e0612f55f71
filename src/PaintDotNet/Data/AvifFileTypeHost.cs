/*
 * Decorates a file type host: it checks and keeps the inner host, and exposes a service provider
 * that wraps the inner host's services.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Data
{
    internal sealed class AvifFileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IServiceProvider services;

        public AvifFileTypeHost(IFileTypeHost innerHost)
        {
            this.innerHost = Validate.IsNotNull(innerHost);
            this.services = new AvifFileTypeServiceProvider(this.innerHost.Services);
        }

        public IServiceProvider Services => this.services;
    }
}
