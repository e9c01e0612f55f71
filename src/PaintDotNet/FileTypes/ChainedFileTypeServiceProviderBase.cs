/*
 * Base for file type service providers that pass an inner file type service provider to the
 * chained provider base.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes
{
    internal abstract class ChainedFileTypeServiceProviderBase
        : ChainedServiceProviderBase,
          IFileTypeServiceProvider
    {
        public ChainedFileTypeServiceProviderBase(IFileTypeServiceProvider innerServices)
            : base(innerServices)
        {
        }
    }
}
