using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Represents the exception that is thrown when a cache is full. 
    /// </summary>
    internal sealed class DxgiCacheFullException
        : DxgiException
    {
        /// <inheritdoc/>
        public DxgiCacheFullException()
            : base(DxgiError.CacheFull) { }

        /// <inheritdoc/>
        public DxgiCacheFullException(string message)
            : base(DxgiError.CacheFull, message) { }

        /// <inheritdoc/>
        public DxgiCacheFullException(Exception innerException)
            : base(DxgiError.CacheFull, innerException) { }

        /// <inheritdoc/>
        public DxgiCacheFullException(string message, Exception innerException)
            : base(DxgiError.CacheFull, message, innerException) { }
    }
}
