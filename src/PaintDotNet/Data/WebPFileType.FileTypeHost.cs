/*
 * Wraps the application's file type host so the WebP plugin sees a service provider that layers
 * WebP-specific services over the host's own.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Data
{
    internal sealed class WebPFileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IServiceProvider services;

        public WebPFileTypeHost(IFileTypeHost innerHost)
        {
            this.innerHost = innerHost;
            this.services = new WebPFileTypeServiceProvider(this.innerHost.Services);
        }

        public IServiceProvider Services => this.services;
    }
}
