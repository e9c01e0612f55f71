/*
 * A service provider with no services, for effects run without any.
 */
using System;

namespace PaintDotNet.Effects
{
    internal sealed class NullEffectServiceProvider
        : IServiceProvider
    {
        public NullEffectServiceProvider()
        {
        }

        public object? GetService(Type serviceType)
        {
            // Returns null for every service type.
            return null;
        }
    }
}
