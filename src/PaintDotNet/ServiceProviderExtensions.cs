using System;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;

namespace PaintDotNet;

/// <summary>
/// The typed service lookups that the program's code calls on an <see cref="IServiceProvider"/>
/// (the ones that PaintDotNet.AppModel.ServiceProviderExtensions forwards to); they hand on to the
/// dependency-injection abstractions' lookups.
/// </summary>
public static class ServiceProviderExtensions
{
    [Conditional("DEBUG")]
    public static void AssertService<TService>(this IServiceProvider serviceProvider)
        where TService : class
    {
        Debug.Assert(serviceProvider.GetService<TService>() is not null, $"The service {typeof(TService).Name} is not provided");
    }

    public static TService? GetService<TService>(this IServiceProvider serviceProvider)
        where TService : class
    {
        return ServiceProviderServiceExtensions.GetService<TService>(serviceProvider);
    }

    public static TService GetRequiredService<TService>(this IServiceProvider serviceProvider)
        where TService : class
    {
        return ServiceProviderServiceExtensions.GetRequiredService<TService>(serviceProvider);
    }
}
