using PaintDotNet.AppModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The plug-in base's services, and the factory of the documents that file types load into
/// (IFileTypeDocumentFactory), which FileTypeLoader asks for.
/// </summary>
internal sealed class ServiceProviderForFileTypes
    : ServiceProviderForPlugins,
      IFileTypeServiceProvider
{
    public ServiceProviderForFileTypes()
    {
    }

    protected override object? OnGetService(Type serviceType)
    {
        if (serviceType == typeof(IFileTypeDocumentFactory))
        {
            return FileTypeDocumentFactory.Instance;
        }

        return base.OnGetService(serviceType);
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
