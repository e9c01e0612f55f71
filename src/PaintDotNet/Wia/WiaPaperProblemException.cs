/*
 * Defines the exception for the paper-problem Wia error: every constructor hands
 * WiaError.PaperProblem to the WiaException base, along with whatever message or inner exception
 * its caller passed.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaPaperProblemException
        : WiaException
    {
        public WiaPaperProblemException()
            : base(WiaError.PaperProblem)
        {
        }

        public WiaPaperProblemException(string message)
            : base(WiaError.PaperProblem, message)
        {
        }

        public WiaPaperProblemException(Exception innerException)
            : base(WiaError.PaperProblem, innerException)
        {
        }

        public WiaPaperProblemException(string message, Exception innerException)
            : base(WiaError.PaperProblem, message, innerException)
        {
        }
    }
}
