/*
 * Deprecated forwarding shims to PaintDotNet.ServiceProviderExtensions. Obsolete with error set to
 * true means any reference to them fails compilation.
 */
using System;
using System.Diagnostics;

namespace PaintDotNet.AppModel;

[Obsolete("This class is deprecated.", true)]
public static class ServiceProviderExtensions
{
    /// <summary>
    /// Calls to this method are dropped unless the calling code is compiled with DEBUG defined.
    /// </summary>
    [Conditional("DEBUG")]
    [Obsolete("This method is deprecated. Use PaintDotNet.Fundamentals.dll!PaintDotNet::ServiceProviderExtensions::AssertService<TService>() instead.", true)]
    public static void AssertService<TService>(IServiceProvider serviceProvider)
        where TService : class
    {
        PaintDotNet.ServiceProviderExtensions.AssertService<TService>(serviceProvider);
    }

    [Obsolete("This method is deprecated. Use PaintDotNet.Fundamentals.dll!PaintDotNet::ServiceProviderExtensions::GetService<TService>() instead.", true)]
    public static TService GetService<TService>(IServiceProvider serviceProvider)
        where TService : class
    {
        return PaintDotNet.ServiceProviderExtensions.GetService<TService>(serviceProvider);
    }
}
