/*
 * Adds extension helpers over DXGI interfaces and a chain of factory classes whose static
 * GetInstance methods all lead to one cached IDxgiFactory2. The enumerators call GetOutput or
 * GetAdapter with increasing indices and yield each result lazily until the first null.
 * DxgiFactory0 and DxgiFactory1 forward GetInstance to DxgiFactory2. DxgiFactory2 keeps the shared
 * instance under a lock, replaces it once it is no longer current, and hands out a new reference
 * on each call.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Memory;
using System.Collections.Generic;

namespace PaintDotNet.Dxgi
{
    internal static class DxgiAdapterExtensions
    {
        /// <summary>
        /// Each GetOutput call runs only as the caller advances, so stopping early leaves later
        /// indices unqueried; a null at index 0 gives an empty sequence.
        /// </summary>
        public static IEnumerable<IDxgiOutput> EnumerateOutputs(this IDxgiAdapter adapter)
        {
            int index = 0;

            while (true)
            {
                var output = adapter.GetOutput(index);

                if (output is null)
                {
                    yield break;
                }

                yield return output;
                ++index;
            }
        }
    }

    internal static class DxgiDeviceSubObjectExtensions
    {
        public static TInterface GetDevice<TInterface>(this IDxgiDeviceSubObject subObject)
            where TInterface : class, IObjectRef
        {
            return subObject.GetDevice().CastOrTransferRef<TInterface>();
        }
    }

    internal sealed class DxgiFactory
        : DxgiFactory2
    {
        /// <summary>
        /// The private constructor, the sealed class and the private protected base constructors
        /// leave the chain usable only through the static GetInstance methods.
        /// </summary>
        private DxgiFactory()
        {
        }
    }

    internal abstract class DxgiFactory0
    {
        public static IDxgiFactory GetInstance()
        {
            return DxgiFactory1.GetInstance();
        }

        private protected DxgiFactory0()
        {
        }
    }

    internal abstract class DxgiFactory1
        : DxgiFactory0
    {
        public static new IDxgiFactory1 GetInstance()
        {
            return DxgiFactory2.GetInstance();
        }

        private protected DxgiFactory1()
        {
        }
    }

    internal static class DxgiFactory1Extensions
    {
        public static IEnumerable<IDxgiAdapter1> EnumerateAdapters(this IDxgiFactory1 factory)
        {
            int index = 0;

            while (true)
            {
                var adapter = factory.GetAdapter(index);

                if (adapter is null)
                {
                    yield break;
                }

                yield return adapter;
                ++index;
            }
        }
    }

    internal abstract class DxgiFactory2
        : DxgiFactory1
    {
        private static readonly object sync = new();
        /// <summary>
        /// Shared by all GetInstance calls, and read or written only inside the lock on sync.
        /// </summary>
        private static IDxgiFactory2? currentInstance = null;

        public static new IDxgiFactory2 GetInstance()
        {
            lock (sync) 
            {
                // A factory reporting IsCurrent false is freed and nulled, so the next check
                // creates a replacement.
                if (currentInstance is not null && !currentInstance.IsCurrent)
                {
                    DisposableUtil.Free(ref currentInstance);
                }

                if (currentInstance is null)
                {
                    currentInstance = SystemLayer.Dxgi.CreateFactory1().CastOrTransferRef<IDxgiFactory2>();
                }

                // Hands back a new reference from CreateRef rather than the field itself, so the
                // cache keeps its own reference.
                return currentInstance.CreateRef();
            }
        }

        private protected DxgiFactory2()
        {
        }
    }

    internal static partial class DxgiFactoryExtensions
    {
        public static IEnumerable<IDxgiAdapter> EnumerateAdapters(this IDxgiFactory factory)
        {
            int index = 0;

            while (true)
            {
                var adapter = factory.GetAdapter(index);

                if (adapter is null)
                {
                    yield break;
                }

                yield return adapter;
                ++index;
            }
        }
    }

    internal static class DxgiObjectExtensions
    {
        public static TInterface GetParent<TInterface>(this IDxgiObject dxgiObject)
            where TInterface : class, IObjectRef
        {
            return dxgiObject.GetParent().CastOrTransferRef<TInterface>();
        }
    }

    internal static class DxgiSwapChainExtensions
    {
        /// <summary>
        /// Unlike GetDevice and GetParent, this passes the requested type to GetBuffer and casts
        /// the result directly.
        /// </summary>
        public static TInterface GetBuffer<TInterface>(this IDxgiSwapChain swapChain, int bufferIndex)
            where TInterface : class, IObjectRef
        {
            return (TInterface)swapChain.GetBuffer(bufferIndex, typeof(TInterface));
        }
    }
}
