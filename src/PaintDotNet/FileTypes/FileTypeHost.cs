/*
 * Supplies file types with a service provider, either one passed in, which must not be null, or a
 * default ServiceProviderForFileTypes.
 */
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.FileTypes
{
    internal sealed class FileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeServiceProvider services;

        public FileTypeHost()
        {
            this.services = new ServiceProviderForFileTypes();
        }

        public FileTypeHost(IFileTypeServiceProvider services)
        {
            this.services = Validate.IsNotNull(services, nameof(services));
        }

        public IFileTypeServiceProvider Services => this.services;
    }
}
