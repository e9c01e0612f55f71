using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Dxgi
{
    /// <summary>
    /// Represents the exception that is thrown when the Desktop Window Manager cannot restrict the content on the specified monitor. 
    /// </summary>
    internal sealed class DxgiCannotProtectContentException
        : DxgiException
    {
        /// <inheritdoc/>
        public DxgiCannotProtectContentException()
            : base(DxgiError.CannotProtectContent) { }

        /// <inheritdoc/>
        public DxgiCannotProtectContentException(string message)
            : base(DxgiError.CannotProtectContent, message) { }

        /// <inheritdoc/>
        public DxgiCannotProtectContentException(Exception innerException)
            : base(DxgiError.CannotProtectContent, innerException) { }

        /// <inheritdoc/>
        public DxgiCannotProtectContentException(string message, Exception innerException)
            : base(DxgiError.CannotProtectContent, message, innerException) { }
    }
}
