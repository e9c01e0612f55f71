using System;

namespace PaintDotNet.DirectComposition
{
    /// <summary>
    /// The exception that is thrown if an attempt is made to compose a window more than once.
    /// </summary>
    internal sealed class WindowAlreadyComposedException
        : CompositionException
    {
        /// <summary>
        /// Every overload reports WindowAlreadyComposed, so a handler can match on that code
        /// whichever constructor created the exception.
        /// </summary>
        public WindowAlreadyComposedException()
            : base(CompositionError.WindowAlreadyComposed)
        {
        }

        public WindowAlreadyComposedException(string message)
            : base(CompositionError.WindowAlreadyComposed, message)
        {
        }

        /// <summary>
        /// Wraps an inner failure without supplying a message of its own.
        /// </summary>
        public WindowAlreadyComposedException(Exception? innerException)
            : base(CompositionError.WindowAlreadyComposed, innerException)
        {
        }

        public WindowAlreadyComposedException(string message, Exception? innerException)
            : base(CompositionError.WindowAlreadyComposed, message, innerException)
        {
        }
    }
}
