/*
 * Wraps the lock that IBuffer.Lock returns for a byte range in a BufferLockProxy, which adds its
 * own reference and disposes the proxied reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.MemoryManagement.Proxies;

namespace PaintDotNet.MemoryManagement
{
    public class BufferLock
        : BufferLockProxy
    {
        public BufferLock(IBuffer buffer, long startOffset, long length, BufferAccess requestedAccess)
            : base(buffer.Lock(startOffset, length, requestedAccess), ObjectRefProxyOptions.AddReference | ObjectRefProxyOptions.DisposesProxyRef)
        {
        }
    }
}
