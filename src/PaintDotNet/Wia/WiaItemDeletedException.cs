/*
 * Exception tied to WiaError.ItemDeleted: the constructors all pass that code to the WiaException
 * base, optionally with a message, an inner exception, or both together.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaItemDeletedException
        : WiaException
    {
        public WiaItemDeletedException()
            : base(WiaError.ItemDeleted)
        {
        }

        public WiaItemDeletedException(string message)
            : base(WiaError.ItemDeleted, message)
        {
        }

        public WiaItemDeletedException(Exception innerException)
            : base(WiaError.ItemDeleted, innerException)
        {
        }

        public WiaItemDeletedException(string message, Exception innerException)
            : base(WiaError.ItemDeleted, message, innerException)
        {
        }
    }
}
