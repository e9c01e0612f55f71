using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Represents the exception that is thrown when a cache hash collision occurs. 
    /// </summary>
    internal sealed class DxgiCacheHashCollisionException
        : DxgiException
    {
        /// <inheritdoc/>
        public DxgiCacheHashCollisionException()
            : base(DxgiError.CacheHashCollision) { }

        /// <inheritdoc/>
        public DxgiCacheHashCollisionException(string message)
            : base(DxgiError.CacheHashCollision, message) { }

        /// <inheritdoc/>
        public DxgiCacheHashCollisionException(Exception innerException)
            : base(DxgiError.CacheHashCollision, innerException) { }

        /// <inheritdoc/>
        public DxgiCacheHashCollisionException(string message, Exception innerException)
            : base(DxgiError.CacheHashCollision, message, innerException) { }
    }
}
