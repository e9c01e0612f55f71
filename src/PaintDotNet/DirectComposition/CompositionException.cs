using PaintDotNet.Interop;
using System;

namespace PaintDotNet.DirectComposition
{
    /// <summary>
    /// Base for the typed composition errors. The error code is stored as HResult, so Error is that
    /// value cast back.
    /// </summary>
    internal abstract class CompositionException
        : InteropException
    {
        public CompositionError Error => (CompositionError)this.HResult;

        internal CompositionException(CompositionError error)
            : this(error, null, null)
        {
        }

        internal CompositionException(CompositionError error, string? message)
            : this(error, message, null)
        {
        }

        internal CompositionException(CompositionError error, Exception? innerException)
            : this(error, null, innerException)
        {
        }

        internal CompositionException(CompositionError error, string? message, Exception? innerException)
            : base(message, innerException, (int)error)
        {
        }
    }
}
