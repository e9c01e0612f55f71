/*
 * Abstract COMException base for interop failures that stores an InteropError code in HResult.
 * Overloads that take no code default to InteropError.Fail. Every constructor ends in the int
 * overload, which calls the COMException base and then sets HResult. Because the constructors are
 * private protected, only derived types in this assembly can create instances.
 */
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An exception that is raised when an operation related to the interop boundary fails.
    /// </summary>
    public abstract partial class InteropException
        : COMException
    {
        /// <summary>
        /// Casts HResult back to the enum; a value set outside these constructors may have no named
        /// InteropError member.
        /// </summary>
        public InteropError Error => (InteropError)(this.HResult);

        private protected InteropException()
            : this(null, null, InteropError.Fail)
        {
        }

        private protected InteropException(string? message)
            : this(message, null, InteropError.Fail)
        {
        }

        private protected InteropException(Exception? innerException)
            : this(null, innerException, InteropError.Fail)
        {
        }

        private protected InteropException(string? message, Exception? innerException)
            : this(message, innerException, InteropError.Fail)
        {
        }

        private protected InteropException(
            string? message,
            Exception? innerException,
            InteropError hr)
            : this(
                message,
                innerException,
                (int)hr)
        {
        }

        /// <summary>
        /// HResult is assigned after the base constructor, so the given code wins over any value
        /// COMException set.
        /// </summary>
        private protected InteropException(
            string? message,
            Exception? innerException,
            int hr)
            : base(message, innerException)
        {
            this.HResult = hr;
        }
    }
}
