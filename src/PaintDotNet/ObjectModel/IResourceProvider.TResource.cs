using PaintDotNet.ComponentModel;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Defines a resource provider that can provide a resource.
    /// </summary>
    internal interface IResourceProvider<TResource>
        : IResourceProvider
        where TResource : IObjectRef
    {
    }
}
