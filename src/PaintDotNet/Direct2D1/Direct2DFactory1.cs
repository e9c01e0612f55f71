/*
 * Adds IDirect2DFactory1 caching: one lazily created process-wide factory and one per thread. Each
 * is wrapped in a thread-safe proxy around a freshly created multithreaded factory.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using System;

namespace PaintDotNet.Direct2D1
{
    internal abstract class Direct2DFactory1 
        : Direct2DFactory0
    {
        private static IDirect2DFactory1? globalInstance;

        /// <summary>
        /// ThreadStatic gives each thread its own slot, which starts null on every thread.
        /// </summary>
        [ThreadStatic]
        private static IDirect2DFactory1? threadInstance;

        private protected Direct2DFactory1()
        {
        }

        public static new IDirect2DFactory1 Global
        {
            get
            {
                // Double-checked locking: the unlocked read serves the common case, and the
                // re-read under the lock keeps two racing threads from both creating a factory.
                var instance = globalInstance;

                if (instance is not null)
                {
                    return instance;
                }

                lock (sync)
                {
                    instance = globalInstance;

                    if (instance is not null)
                    {
                        return instance;
                    }

                    instance = new Direct2DFactory1Proxy(Create(), ObjectRefProxyOptions.ThreadSafe);
                    globalInstance = instance;

                    return instance;
                }
            }
        }

        public static new IDirect2DFactory1 PerThread
        {
            get
            {
                var instance = threadInstance;

                // No lock is needed because only the current thread can see this field.
                if (instance is null)
                {
                    instance = new Direct2DFactory1Proxy(Create(), ObjectRefProxyOptions.ThreadSafe);
                    threadInstance = instance;
                }

                return instance;
            }
        }

        /// <summary>
        /// Converts the base factory to IDirect2DFactory1 via CastOrTransferRef.
        /// </summary>
        public static new IDirect2DFactory1 Create() => Direct2DFactory0.Create().CastOrTransferRef<IDirect2DFactory1>();
        internal static new IDirect2DFactory1 Create(FactoryType factoryType, DebugLevel debugLevel) => Direct2DFactory0.Create(factoryType, debugLevel).CastOrTransferRef<IDirect2DFactory1>();

        /// <summary>
        /// Lock object used only by Global.
        /// </summary>
        private static object sync = new();
    }
}
