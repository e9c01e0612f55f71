/*
 * Error ticket for one failed encode attempt. It carries the frozen parameters, the exception, and
 * the handler's decision. A handler either calls Retry once with new parameters or calls Abort,
 * which marks the ticket handled and throws at once.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.FileTypes;
using System;

namespace PaintDotNet.Data
{
    internal sealed class WicEncoderErrorEventArgs
        : EventArgs
    {
        public WicEncodeParameters Parameters { get; }
        public Exception? Exception { get; }
        public bool Handled { get; private set; }
        public WicEncodeParameters? RetryParameters { get; private set; }

        public WicEncoderErrorEventArgs(
            WicEncodeParameters parameters,
            Exception? exception)
        {
            this.Parameters = parameters.ToFrozen();
            this.Exception = exception;
            this.RetryParameters = null;
        }

        public void Abort()
        {
            Handled = true;
            // The throw leaves the handler and WicEncoder's retry loop, which ends the encode;
            // Handled is set before the throw.
            throw new WicEncodeException(WicEncodeLocation.Abort);
        }

        public void Retry(WicEncodeParameters newParameters)
        {
            Validate.IsNotNull(newParameters);

            // Only one decision is allowed per ticket, so a second Retry throws.
            if (Handled)
            {
                throw new InvalidOperationException();
            }

            Handled = true;
            this.RetryParameters = newParameters.ToFrozen();
        }
    }
}
