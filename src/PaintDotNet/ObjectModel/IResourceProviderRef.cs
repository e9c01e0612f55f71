using PaintDotNet.ComponentModel;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// A resource provider that is itself a reference-counted object, so it can be shared, proxied
    /// and released like the resources it creates.
    /// </summary>
    internal interface IResourceProviderRef
        : IResourceProvider,
          IObjectRef
    {
    }

    /// <summary>
    /// A reference-counted provider of resources of one type (e.g. device colour contexts).
    /// </summary>
    internal interface IResourceProviderRef<TResource>
        : IResourceProviderRef,
          IResourceProvider<TResource>
        where TResource : IObjectRef
    {
    }
}
