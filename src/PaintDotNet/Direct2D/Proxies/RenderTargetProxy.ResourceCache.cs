#nullable enable
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D.Proxies
{
    /// <summary>
    /// The members of IResourceCache (resources made by an IResourceProvider) that RenderTargetProxy
    /// names among its interfaces: like the rest of the proxy, they forward to the wrapped render
    /// target, which must itself be an IResourceCache.
    /// </summary>
    public partial class RenderTargetProxy
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IObjectRef IResourceCache.CreateResource(IResourceProvider resourceProvider)
            => ((IResourceCache)this.innerRefT).CreateResource(resourceProvider);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IObjectRef IResourceCache.GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
            => ((IResourceCache)this.innerRefT).GetCachedOrCreateResource(resourceProvider, interfaceType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IObjectRef? IResourceCache.TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
            => ((IResourceCache)this.innerRefT).TryGetCachedResource(resourceProvider, interfaceType);
    }
}
