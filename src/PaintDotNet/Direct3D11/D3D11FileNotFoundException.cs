using System;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// The exception thrown when a requested Direct3D 11 file cannot be found.
    /// </summary>
    internal sealed class D3D11FileNotFoundException
        : D3D11Exception
    {
        /// <inheritdoc/>
        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11FileNotFoundException"/> class.
        /// </summary>
        public D3D11FileNotFoundException()
            : base(D3D11Error.Direct3D11FileNotFound)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11FileNotFoundException"/> class with a
        /// specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public D3D11FileNotFoundException(string? message)
            : base(D3D11Error.Direct3D11FileNotFound, message)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11FileNotFoundException"/> class with a
        /// specified reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public D3D11FileNotFoundException(Exception? innerException)
            : base(D3D11Error.Direct3D11FileNotFound, innerException)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11FileNotFoundException"/> class with a specified
        /// error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public D3D11FileNotFoundException(string? message, Exception? innerException)
            : base(D3D11Error.Direct3D11FileNotFound, message, innerException)
        {
        }
    }
}
