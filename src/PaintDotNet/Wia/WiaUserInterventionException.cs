/*
 * Defines the exception for the user-intervention Wia error; its four constructors differ only in
 * whether a message, an inner exception or both travel with WiaError.UserIntervention to the
 * WiaException base.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaUserInterventionException
        : WiaException
    {
        public WiaUserInterventionException()
            : base(WiaError.UserIntervention)
        {
        }

        public WiaUserInterventionException(string message)
            : base(WiaError.UserIntervention, message)
        {
        }

        public WiaUserInterventionException(Exception innerException)
            : base(WiaError.UserIntervention, innerException)
        {
        }

        public WiaUserInterventionException(string message, Exception innerException)
            : base(WiaError.UserIntervention, message, innerException)
        {
        }
    }
}
