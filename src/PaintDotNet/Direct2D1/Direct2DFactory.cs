/*
 * Creates Direct2D factories and hands them out in three ways: fresh from Create, one cached per
 * thread, or rented from a shared queue and later returned. Every creation goes through the
 * private Create overload, which uses the registered alternate creator when that is enabled or
 * requested. Otherwise it makes a multithreaded native factory. The debug level and the alternate
 * switch affect only factories created afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Provides functionality for creating an <see cref="IDirect2DFactory"/>.
    /// </summary>
    public static class Direct2DFactory
    {
        private const DebugLevel defaultDebugLevel = DebugLevel.None;

        /// <summary>
        /// Null until the setter runs, which lets the setter tell whether a value was ever
        /// assigned, even one equal to the default.
        /// </summary>
        private static DebugLevel? debugLevel;

        /// <summary>
        /// Gets or sets the <see cref="DebugLevel"/> that is used
        /// when creating <see cref="IDirect2DFactory"/> instances.
        /// </summary>
        /// <remarks>
        /// This property can only be set once.
        /// </remarks>
        internal static DebugLevel DebugLevel
        {
            get => debugLevel ?? defaultDebugLevel;

            set
            {
                // Set-once rule: a second assignment throws, even if it repeats the same level.
                if (debugLevel is not null)
                {
                    throw new InvalidOperationException();
                }

                debugLevel = value;
            }
        }

        /// <summary>
        /// Each thread lazily creates its own factory on first access and keeps it in this field;
        /// it is never placed in the pool.
        /// </summary>
        [ThreadStatic]
        private static IDirect2DFactory? threadInstance;

        internal static IDirect2DFactory PerThread
        {
            get
            {
                var instance = threadInstance;

                if (instance is null)
                {
                    using var scope = Systrace.BeginEvent("Direct2DFactory::PerThread.Create");
                    threadInstance = instance = Create();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returned factories wait here, wrapped in soft references whose Target can come back
        /// null, in which case Rent skips them.
        /// </summary>
        private static readonly ConcurrentQueue<SoftReference<IDirect2DFactory>> pool = new();

        private static IDirect2DFactoryCreator? alternateFactoryCreator;
        private static volatile bool isAlternateFactoryCreatorEnabled = false;
        internal static bool IsAlternateFactoryCreatorEnabled
        {
            get => isAlternateFactoryCreatorEnabled;
            
            set
            {
                // Enabling requires a creator to be registered first; disabling is always allowed.
                if (value && alternateFactoryCreator is null)
                {
                    throw new InvalidOperationException("No factory creator is registered");
                }

                isAlternateFactoryCreatorEnabled = value;
            }
        }

        internal static void RegisterAlternateFactoryCreator(IDirect2DFactoryCreator creator)
        {
            Validate.IsNotNull(creator);

            // Registers only if no creator exists yet. Registering the same instance again is
            // accepted silently, while a different one throws and leaves the first in place.
            var wasRegistered = Interlocked.CompareExchange(ref alternateFactoryCreator, creator, null);

            if (wasRegistered is not null && !ReferenceEquals(wasRegistered, creator))
            {
                throw new InvalidOperationException("A different factory creator is already registered");
            }
        }

        internal static IDirect2DFactory Rent()
        {
            // Dequeues until a live factory is found, so empty references are dropped from the
            // pool. When the queue runs dry, a new factory is created instead.
            while (pool.TryDequeue(out var factoryRef))
            {
                var factory = factoryRef.Target;

                // if we got a null then we may have had concurrent access
                // to the pool queue otherwise, so we should check the other
                // items in the queue as well
                if (factory is null)
                {
                    continue;
                }

                factory.VerifyNotDisposed();
                return factory;
            }
            
            // If we don't have a factory to return, fall through to
            // here to create one.
            return Create();
        }

        internal static void Return(IDirect2DFactory factory)
        {
            // Ownership passes back to the pool: the factory is not disposed here, and the next
            // Rent may hand it to another caller.
            factory.VerifyNotDisposed();
            pool.Enqueue(new SoftReference<IDirect2DFactory>(factory));
        }

        internal static Direct2DFactoryPoolTicket Use()
        {
            var factory = Rent();
            return new Direct2DFactoryPoolTicket(factory);
        }

        internal static Direct2DFactoryPoolFinalizableTicket UseFinalizable()
        {
            var factory = Rent();
            return new Direct2DFactoryPoolFinalizableTicket(factory);
        }

        /// <summary>
        /// Creates a new <see cref="IDirect2DFactory"/> instance.
        /// </summary>
        public static IDirect2DFactory Create() => Create(DebugLevel);

        /// <summary>
        /// Creates a new <see cref="IDirect2DFactory"/> instance from the specified <paramref name="debugLevel"/>.
        /// </summary>
        internal static IDirect2DFactory Create(DebugLevel debugLevel)
        {
            return Create(debugLevel, null);
        }

        internal static IDirect2DFactory Create(bool? useAlternate)
        {
            return Create(DebugLevel, useAlternate);
        }

        private static IDirect2DFactory Create(DebugLevel debugLevel, bool? useAlternate)
        {
            // An alternate factory, when one is produced, replaces the native one entirely.
            if (TryCreateAlternate(debugLevel, useAlternate) is IDirect2DFactory alt)
            {
                return alt;
            }
  
            return PaintDotNet.Direct2D1.D2D1.CreateFactory7(FactoryType.Multithreaded, new FactoryOptions(debugLevel));
        }

        private static IDirect2DFactory? TryCreateAlternate(DebugLevel debugLevel, bool? useAlternate)
        {
            // When useAlternate is null the global switch decides. True forces the alternate
            // creator and throws if none is registered, while false forces the native path.
            if (useAlternate ?? IsAlternateFactoryCreatorEnabled)
            {
                var creator = alternateFactoryCreator ?? throw new InvalidOperationException("No factory creator is registered");
                return creator.Create(FactoryType.Multithreaded, debugLevel);
            }
            
            return null;
        }
    }
}
