/*
 * Exception for WiaError.MultiFeed; every constructor hands that code to the WiaException base,
 * with an optional message and an optional inner exception as the overloads allow.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaMultiFeedException
        : WiaException
    {
        public WiaMultiFeedException()
            : base(WiaError.MultiFeed)
        {
        }

        public WiaMultiFeedException(string message)
            : base(WiaError.MultiFeed, message)
        {
        }

        public WiaMultiFeedException(Exception innerException)
            : base(WiaError.MultiFeed, innerException)
        {
        }

        public WiaMultiFeedException(string message, Exception innerException)
            : base(WiaError.MultiFeed, message, innerException)
        {
        }
    }
}
