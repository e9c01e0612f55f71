/*
 * Direct3D 11 exception fixed to the DeferredContextMapWithoutInitialDiscard error code. Every
 * public constructor passes that code to the matching Direct3D11Exception constructor, along with
 * whatever message or inner exception it received. As a result, the Direct3D11Error property on an
 * instance built this way always reads back that code, and the exception can be caught either as
 * this type or as the shared base.
 */
using System;

namespace PaintDotNet.Direct3D11
{
    [Serializable]
    public class DeferredContextMapWithoutInitialDiscardException
        : Direct3D11Exception
    {
        /// <summary>
        /// No message or inner exception is supplied, so the base chain stores null for both.
        /// </summary>
        public DeferredContextMapWithoutInitialDiscardException()
            : base(Direct3D11Error.DeferredContextMapWithoutInitialDiscard)
        {
        }

        public DeferredContextMapWithoutInitialDiscardException(string message)
            : base(Direct3D11Error.DeferredContextMapWithoutInitialDiscard, message)
        {
        }

        public DeferredContextMapWithoutInitialDiscardException(Exception innerException)
            : base(Direct3D11Error.DeferredContextMapWithoutInitialDiscard, innerException)
        {
        }

        public DeferredContextMapWithoutInitialDiscardException(string message, Exception innerException)
            : base(Direct3D11Error.DeferredContextMapWithoutInitialDiscard, message, innerException)
        {
        }

        /// <summary>
        /// This deserialization path goes through the base, which restores the HResult from the
        /// serialized data.
        /// </summary>
        protected DeferredContextMapWithoutInitialDiscardException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
