/*
 * Adds WebP strings to a service chain. Requests for IWebPFileTypeStrings get a new
 * WebPFileTypeStrings, while other types return null here and are left to the base class and its
 * inner provider.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Data
{
    internal sealed class WebPFileTypeServiceProvider
        : ChainedServiceProviderBase
    {
        public WebPFileTypeServiceProvider()
            : this(null)
        {
        }

        public WebPFileTypeServiceProvider(IServiceProvider? innerServices)
            : base(innerServices)
        {
        }

        protected override object? TryCreateService(Type serviceType)
        {
            if (serviceType == typeof(PaintDotNet.WebP.IWebPFileTypeStrings))
            {
                return new PaintDotNet.Data.WebPFileTypeStrings();
            }

            return null;
        }
    }
}
