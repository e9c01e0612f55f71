using PaintDotNet.AppModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Adds no services of its own; everything comes from the plug-in base.
/// </summary>
internal sealed class ServiceProviderForFileTypes
    : ServiceProviderForPlugins,
      IFileTypeServiceProvider
{
    public ServiceProviderForFileTypes()
    {
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
