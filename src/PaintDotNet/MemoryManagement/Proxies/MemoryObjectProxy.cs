/*
 * Proxy deriving from ObjectRefProxy over an IMemoryObject reference while itself implementing
 * IMemoryObject, so it fits wherever that interface is expected.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement.Proxies
{
    public class MemoryObjectProxy
        : ObjectRefProxy<IMemoryObject>,
          IMemoryObject
    {
        /// <summary>
        /// Passes the possibly-null reference and options unchanged to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public MemoryObjectProxy(IMemoryObject? objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }
    }
}
