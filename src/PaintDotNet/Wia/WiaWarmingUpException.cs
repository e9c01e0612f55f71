/*
 * Defines the exception for the warming-up Wia error, each constructor passing WiaError.WarmingUp
 * plus any given message or inner exception straight to the WiaException base.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaWarmingUpException
        : WiaException
    {
        public WiaWarmingUpException()
            : base(WiaError.WarmingUp)
        {
        }

        public WiaWarmingUpException(string message)
            : base(WiaError.WarmingUp, message)
        {
        }

        public WiaWarmingUpException(Exception innerException)
            : base(WiaError.WarmingUp, innerException)
        {
        }

        public WiaWarmingUpException(string message, Exception innerException)
            : base(WiaError.WarmingUp, message, innerException)
        {
        }
    }
}
