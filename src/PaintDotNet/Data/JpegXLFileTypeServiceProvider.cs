/*
 * Provides JPEG XL string resources as a service, layered over an optional inner provider; the
 * parameterless constructor passes null as that provider.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.JpegXL;
using System;

namespace PaintDotNet.Data
{
    internal sealed class JpegXLFileTypeServiceProvider
        : ChainedServiceProviderBase
    {
        public JpegXLFileTypeServiceProvider()
            : this(null)
        {
        }

        public JpegXLFileTypeServiceProvider(IServiceProvider? innerServices)
            : base(innerServices)
        {
        }

        /// <summary>
        /// Creates a new strings object for each IJpegXLFileTypeStrings request and returns null
        /// for every other type.
        /// </summary>
        protected override object? TryCreateService(Type serviceType)
        {
            if (serviceType == typeof(IJpegXLFileTypeStrings))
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
