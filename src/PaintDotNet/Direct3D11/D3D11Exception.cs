using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Direct3D11
{
    /// <summary>
    /// The base class for all Direct3D 11 exceptions.
    /// </summary>
    internal abstract class D3D11Exception : InteropException
    {
        /// <summary>
        /// Gets the <see cref="D3D11Error"/> encapsulated by this <see cref="D3D11Exception"/>.
        /// </summary>
        public D3D11Error Error => (D3D11Error)HResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11Exception"/> class with the specified Direct3D 11 error.
        /// </summary>
        /// <param name="error">An enumeration value indicating the nature of the error.</param>
        internal D3D11Exception(D3D11Error error)
            : this(error, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11Exception"/> class with the specified Direct3D 11 error and a
        /// specified error message.
        /// </summary>
        /// <param name="error">An enumeration value indicating the nature of the error.</param>
        /// <param name="message">The message that describes the error.</param>
        internal D3D11Exception(D3D11Error error, string? message)
            : this(error, message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11Exception"/> class with the specified Direct3D 11 error and a
        /// reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="error">An enumeration value indicating the nature of the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        internal D3D11Exception(D3D11Error error, Exception? innerException)
            : this(error, null, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="D3D11Exception"/> class with the specified Direct3D 11 error, a
        /// specified error message, and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="error">An enumeration value indicating the nature of the error.</param>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        internal D3D11Exception(D3D11Error error, string? message, Exception? innerException)
            : base(message, innerException, (int)error)
        {
        }
    }
}
