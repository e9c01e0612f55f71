/*
 * Holds process-wide state for creating built-in effects: a default catalog that can be read or
 * replaced at any time, and an alternate factory that can be installed only once. The alternate
 * factory is published with an atomic compare-and-swap and read with a volatile read, so a reader
 * on another thread sees either null or the installed factory.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static class BuiltInEffectFactory
    {
        private static volatile BuiltInEffectCatalog defaultCatalog;
        private static IBuiltInEffectFactory? alternateEffectFactory;

        public static BuiltInEffectCatalog DefaultCatalog
        {
            // Returns Default until a catalog has been assigned.
            get => defaultCatalog!;
            set => defaultCatalog = value;
        }

        public static IBuiltInEffectFactory? AlternateEffectFactory => Volatile.Read(ref alternateEffectFactory);

        public static void InstallAlternateEffectFactory(IBuiltInEffectFactory factory)
        {
            ArgumentNullException.ThrowIfNull(factory, "factory");
            // Installs only while the field is still null; installing the same instance again does
            // nothing, while installing a different one throws.
            var existingFactory = Interlocked.CompareExchange(ref alternateEffectFactory, factory, null);
            if (existingFactory is not null && existingFactory != factory)
            {
                throw new InvalidOperationException("An alternate IBuiltInEffectFactory is already installed");
            }
        }
    }
}
