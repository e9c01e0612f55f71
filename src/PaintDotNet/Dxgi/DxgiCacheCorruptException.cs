using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Represents the exception that is thrown when a cache is corrupt. 
    /// </summary>
    internal sealed class DxgiCacheCorruptException
        : DxgiException
    {
        /// <inheritdoc/>
        public DxgiCacheCorruptException()
            : base(DxgiError.CacheCorrupt) { }

        /// <inheritdoc/>
        public DxgiCacheCorruptException(string message)
            : base(DxgiError.CacheCorrupt, message) { }

        /// <inheritdoc/>
        public DxgiCacheCorruptException(Exception innerException)
            : base(DxgiError.CacheCorrupt, innerException) { }

        /// <inheritdoc/>
        public DxgiCacheCorruptException(string message, Exception innerException)
            : base(DxgiError.CacheCorrupt, message, innerException) { }
    }
}
