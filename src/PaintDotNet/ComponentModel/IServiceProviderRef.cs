using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// A service provider that is also a counted reference: EffectBase asks a ref-tracked provider for
    /// one of these so that it holds the provider alive for as long as the effect lives.
    /// </summary>
    public interface IServiceProviderRef
        : IServiceProvider,
          IObjectRef
    {
    }
}
