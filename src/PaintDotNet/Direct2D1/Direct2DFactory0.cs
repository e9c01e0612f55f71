/*
 * Creates Direct2D factories through the system layer and refuses single-threaded ones. It also
 * holds a process-wide debug level that the parameterless Create uses. Global and PerThread
 * forward to the cached instances in Direct2DFactory1.
 */
using PaintDotNet.SystemLayer;
using System;

namespace PaintDotNet.Direct2D1
{
    internal abstract class Direct2DFactory0
    {
        /// <summary>
        /// Null means the level was never set; the getter then reports None.
        /// </summary>
        private static DebugLevel? debugLevel = null;

        public static DebugLevel DebugLevel
        {
            get 
            {
                return debugLevel ?? DebugLevel.None;
            }

            set
            {
                // The level can be assigned once; any second assignment throws, even with the same
                // value.
                if (debugLevel is not null)
                {
                    throw new InvalidOperationException();
                }

                debugLevel = value;
            }
        }

        private protected Direct2DFactory0()
        {
        }

        public static IDirect2DFactory Global => Direct2DFactory1.Global;
        public static IDirect2DFactory PerThread => Direct2DFactory1.PerThread;
        /// <summary>
        /// Reads DebugLevel at call time, so setting it later only affects factories created
        /// afterwards.
        /// </summary>
        public static IDirect2DFactory Create() => Create(FactoryType.MultiThreaded, DebugLevel);

        internal static IDirect2DFactory Create(
            FactoryType factoryType,
            DebugLevel debugLevel)
        {
            if (factoryType == FactoryType.SingleThreaded)
            {
                throw new ArgumentException("Creating a single-threaded Direct2D factory is not allowed", nameof(factoryType));
            }

            var factory = SystemLayer.Direct2D1.CreateFactory(
                factoryType,
                new FactoryOptions(debugLevel));

            return factory;
        }
    }
}
