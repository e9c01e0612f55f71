using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Stores the parameters that were used in a paint.net WicEncoder.Encode() call, the resulting
/// Exception, and whether or not the error is handled.
/// </summary>
internal sealed class WicEncoderErrorEventArgs
    : EventArgs
{
    /// <summary>
    /// Gets the WicEncodeParameters that caused this error.
    /// </summary>
    public WicEncodeParameters Parameters { get; }

    /// <summary>
    /// Gets the exception that resulted.
    /// </summary>
    public Exception Exception { get; }

    /// <summary>
    /// Gets or sets a Boolean indicating whether or not the error is considered handled.
    /// </summary>
    public bool Handled { get; private set; }

    /// <summary>
    /// Gets the retry parameters, or null if not set.
    /// </summary>
    public WicEncodeParameters? RetryParameters { get; private set; }

    /// <summary>
    /// Initializes a new instance of the WicEncoderErrorEventArgs class.
    /// </summary>
    /// <param name="parameters">The encode parameters that caused the error.</param>
    /// <param name="exception">The exception that resulted.</param>
    public WicEncoderErrorEventArgs(WicEncodeParameters parameters, Exception exception)
    {
        // Frozen copy, so handlers can read Parameters or Clone it without changing what the
        // encoder used.
        this.Parameters = parameters.ToFrozen();
        this.Exception = exception;
        this.RetryParameters = null;
    }

    /// <summary>
    /// Ends encoding by throwing out of the handler; the encoder catches this and throws everything
    /// as an AggregateException. Handled is set first, but control never returns normally.
    /// </summary>
    public void Abort()
    {
        Handled = true;
        throw new WicEncodeException(WicEncodeLocation.Abort);
    }

    public void Retry(WicEncodeParameters newParameters)
    {
        Validate.IsNotNull(newParameters);

        // Only one retry per ticket; a second handler or call cannot overwrite parameters already
        // accepted.
        if (Handled)
        {
            throw new InvalidOperationException();
        }

        Handled = true;
        RetryParameters = newParameters.ToFrozen();
    }
}
