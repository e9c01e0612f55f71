using System;
using System.Collections.Generic;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// A service provider that answers some services itself and passes every other request on to the
/// provider it was made with. A derived class makes its own services in
/// <see cref="TryCreateService"/> (null for those it does not have); each is made once, on its first
/// request, kept, and disposed with this provider.
/// </summary>
internal abstract class ChainedServiceProviderBase
    : Disposable,
      IServiceProvider
{
    private readonly Dictionary<Type, object?> createdServices = new();
    private IServiceProvider? servicesBase;

    protected ChainedServiceProviderBase(IServiceProvider servicesBase)
    {
        ArgumentNullException.ThrowIfNull(servicesBase);
        this.servicesBase = servicesBase;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            List<IDisposable> toDispose = new();

            lock (this.createdServices)
            {
                foreach (object? service in this.createdServices.Values)
                {
                    if (service is IDisposable disposable)
                    {
                        toDispose.Add(disposable);
                    }
                }

                this.createdServices.Clear();
            }

            foreach (IDisposable disposable in toDispose)
            {
                disposable.Dispose();
            }

            this.servicesBase = null;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The provider that this one passes requests on to; null once this one is disposed.
    /// </summary>
    protected IServiceProvider? ServicesBase => this.servicesBase;

    /// <summary>
    /// Makes a service of the given type that this provider has, or returns null so that the
    /// request goes on to <see cref="ServicesBase"/>.
    /// </summary>
    protected virtual object? TryCreateService(Type serviceType)
    {
        return null;
    }

    public object? GetService(Type serviceType)
    {
        ArgumentNullException.ThrowIfNull(serviceType);
        VerifyNotDisposed();

        object? service;
        lock (this.createdServices)
        {
            if (!this.createdServices.TryGetValue(serviceType, out service))
            {
                service = TryCreateService(serviceType);
                this.createdServices.Add(serviceType, service);
            }
        }

        return service ?? this.servicesBase?.GetService(serviceType);
    }
}
