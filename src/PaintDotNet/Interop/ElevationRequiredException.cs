/*
 * SecurityException subtype that still carries an interop error code in HResult. Because it does
 * not derive from InteropException, it sets the code itself. The public constructors funnel into
 * the InteropError overload, which casts the code to int. The innermost private constructor calls
 * the SecurityException base and then assigns HResult, so every instance reports
 * InteropError.ElevationRequired.
 */
using System;
using System.Security;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An exception that is raised when the process requires elevated privileges (Admin mode) to proceed.
    /// </summary>
    internal sealed class ElevationRequiredException : SecurityException
    {
        internal const int E_ELEVATION_REQUIRED = unchecked((int)0x800702E4);

        public ElevationRequiredException()
            : this(null, null)
        {
        }

        public ElevationRequiredException(string? message)
            : this(message, null)
        {
        }

        public ElevationRequiredException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public ElevationRequiredException(
            string? message,
            Exception? innerException)
            : this(
                message,
                innerException,
                InteropError.ElevationRequired)
        {
        }

        private ElevationRequiredException(
            string? message,
            Exception? innerException,
            InteropError hr)
            : this(
                message,
                innerException,
                (int)hr)
        {
        }

        private ElevationRequiredException(
            string? message,
            Exception? innerException,
            int hr)
            : base(message, innerException)
        {
            // Assigned after the base call, so it replaces whatever HResult the SecurityException
            // constructor set.
            this.HResult = hr;
        }
    }
}
