/*
 * Exception for an invalid WIA driver response: every constructor passes
 * WiaError.InvalidDriverResponse to the WiaException base first, then whatever message or inner
 * exception it was given, so the code never varies per instance.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaInvalidDriverResponseException
        : WiaException
    {
        public WiaInvalidDriverResponseException()
            : base(WiaError.InvalidDriverResponse)
        {
        }

        public WiaInvalidDriverResponseException(string message)
            : base(WiaError.InvalidDriverResponse, message)
        {
        }

        public WiaInvalidDriverResponseException(Exception innerException)
            : base(WiaError.InvalidDriverResponse, innerException)
        {
        }

        public WiaInvalidDriverResponseException(string message, Exception innerException)
            : base(WiaError.InvalidDriverResponse, message, innerException)
        {
        }
    }
}
