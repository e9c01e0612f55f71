/*
 * Supplies Direct2D factories wrapped in a proxy, either one shared process-wide instance or one
 * instance per thread. Both cached kinds are created lazily as multithreaded factories with the
 * default debug level. Their proxy options normalize the source and release the source and
 * results. GetFactory picks between them by enum, and the internal Default maps to the per-thread
 * instance. The internal CreateFactory rejects single-threaded factories, so every factory made
 * here is multithreaded.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D.Proxies;
using PaintDotNet.SystemLayer;
using System;

namespace PaintDotNet.Direct2D
{
    public sealed class Direct2DFactory
        : Direct2DFactoryProxy
    {
        private const DebugLevel defaultDebugLevel = DebugLevel.None;

        private static readonly object sync = new object();
        /// <summary>
        /// Written only under the lock in Global and read without it on the fast path.
        /// </summary>
        private static Direct2DFactory globalInstance = null;

        /// <summary>
        /// ThreadStatic gives each thread its own cached factory, so PerThread needs no lock.
        /// </summary>
        [ThreadStatic]
        private static Direct2DFactory threadInstance = null;

        public static IDirect2DFactory Global
        {
            get
            {
                // The field is read once into a local so that the null check and the return use
                // the same value.
                Direct2DFactory retVal = globalInstance;

                if (retVal != null)
                {
                    return retVal;
                }

                lock (sync)
                {
                    // Checked again under the lock because another thread may have created the
                    // instance between the unlocked read and taking the lock.
                    retVal = globalInstance;

                    if (retVal != null)
                    {
                        return retVal;
                    }

                    retVal = new Direct2DFactory(
                        CreateFactory(Direct2DFactoryType.MultiThreaded, defaultDebugLevel),
                        ObjectRefProxyOptions.NormalizeSource |
                        ObjectRefProxyOptions.ReleaseSource |
                        ObjectRefProxyOptions.ReleaseResult);

                    // Published only after the factory is fully constructed, so unlocked readers
                    // never see a partial instance.
                    globalInstance = retVal;
                    return retVal;
                }
            }
        }

        public static IDirect2DFactory PerThread
        {
            get
            {
                Direct2DFactory retVal = threadInstance;

                // The first call on each thread creates that thread's factory, and later calls on
                // the same thread reuse it.
                if (retVal == null)
                {
                    retVal = new Direct2DFactory(
                        CreateFactory(Direct2DFactoryType.MultiThreaded, defaultDebugLevel),
                        ObjectRefProxyOptions.NormalizeSource |
                        ObjectRefProxyOptions.ReleaseSource |
                        ObjectRefProxyOptions.ReleaseResult);

                    threadInstance = retVal;
                }

                return retVal;
            }
        }

        internal static IDirect2DFactory Default => PerThread;

        public static IDirect2DFactory GetFactory(FactorySource factorySource)
        {
            switch (factorySource)
            {
                case FactorySource.Global:
                    return Global;

                case FactorySource.PerThread:
                    return PerThread;

                default:
                    // Any value other than Global or PerThread is rejected here.
                    throw ExceptionUtil.InvalidEnumArgumentException(factorySource, nameof(factorySource));
            }
        }

        internal static IDirect2DFactory CreateFactory(Direct2DFactoryType factoryType = Direct2DFactoryType.MultiThreaded, DebugLevel debugLevel = defaultDebugLevel)
        {
            if (factoryType == Direct2DFactoryType.SingleThreaded)
            {
                throw new ArgumentException($"Creating a single-threaded Direct2D factory is not allowed", nameof(factoryType));
            }

            return SystemLayer.Direct2D.CreateFactory(factoryType, new Direct2DFactoryOptions(debugLevel));
        }

        /// <summary>
        /// This public constructor uses no proxy options, unlike the cached instances, which
        /// release their source and results.
        /// </summary>
        public Direct2DFactory(Direct2DFactoryType factoryType = Direct2DFactoryType.MultiThreaded, DebugLevel debugLevel = defaultDebugLevel)
            : this(CreateFactory(factoryType, debugLevel), ObjectRefProxyOptions.None)
        {
        }

        internal Direct2DFactory(IDirect2DFactory objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
