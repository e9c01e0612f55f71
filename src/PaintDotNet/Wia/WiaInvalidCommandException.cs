/*
 * Exception carrying WiaError.InvalidCommand; each constructor forwards that fixed code to
 * WiaException, and the overloads differ only in passing a message, an inner exception, or both
 * along with it.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaInvalidCommandException
        : WiaException
    {
        public WiaInvalidCommandException()
            : base(WiaError.InvalidCommand)
        {
        }

        public WiaInvalidCommandException(string message)
            : base(WiaError.InvalidCommand, message)
        {
        }

        public WiaInvalidCommandException(Exception innerException)
            : base(WiaError.InvalidCommand, innerException)
        {
        }

        public WiaInvalidCommandException(string message, Exception innerException)
            : base(WiaError.InvalidCommand, message, innerException)
        {
        }
    }
}
