/*
 * Runs an encode with frozen parameters and, when an attempt fails, lets registered error handlers
 * either supply new parameters for another attempt or leave the failure unhandled. Encode loops:
 * it records the output stream's position and length, attempts the encode, and on failure builds
 * an event args ticket that handlers see first in a preview pass, then in an error pass.
 * Exceptions from every attempt build up in one list, which is thrown as a single
 * AggregateException once a failure goes unhandled or a handler throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.IndirectUI;
using PaintDotNet.Rendering;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes;

internal partial class WicEncoder
{
    private WicEncodeParameters initialParameters;
    public WicEncodeParameters InitialParameters => initialParameters;
    private WicEncodeParameters currentParameters;
    public WicEncodeParameters CurrentParameters => currentParameters;

    private List<WicEncoderErrorHandler> errorHandlers = new List<WicEncoderErrorHandler>();
    /// <summary>
    /// Holds exceptions from every failed attempt and handler failure for the life of this encoder,
    /// so the final AggregateException carries the whole retry history.
    /// </summary>
    private List<Exception> exceptions = new List<Exception>();

    public WicEncoder(WicEncodeParameters initialParameters)
    {
        this.initialParameters = Validate.IsNotNull(initialParameters).ToFrozen();
        this.currentParameters = this.initialParameters;
    }

    public void AddErrorHandler(WicEncoderErrorHandler handler) => errorHandlers.Add(handler);

    public void Encode()
    {
        // The idea:
        // Encode with current parameters.
        // If an error occurs, we call error handlers.
        // If an error handler fixes the error and wants us to retry, we do so.
        // If no error occurs, we exit normally.
        // If an error occurs and the error isn't handled, we throw an exception containing all the errors
        // together, including the original error.

        while (true)
        {
            WicEncodeParameters thisParameters = this.currentParameters;

            if (thisParameters.Output is null) { throw new ArgumentNullException("currentParameters.Output"); }
            // Captured before each attempt so a retry can rewind the output and drop what the
            // failed attempt wrote; with position 0 and length 0, a failed attempt that wrote 4096
            // bytes is cut back to an empty stream.
            long outputPosition = thisParameters.Output.Position;
            long outputLength = thisParameters.Output.Length;

            Exception? encodeException = null;

            try
            {
                Encode(thisParameters);
            }
            catch (Exception ex)
            {
                encodeException = ex;
                AddException(ex);
            }

            if (encodeException is null)
            {
                // Everything went OK, time to leave
                return;
            }
            else
            {
                WicEncoderErrorEventArgs errorTicket = new WicEncoderErrorEventArgs(thisParameters, encodeException);

                try
                {
                    // A handler that throws, as Abort always does, ends the encode here: its
                    // exception is appended and the whole list is thrown.
                    RaiseEncodeError(errorTicket);
                }
                catch (Exception ex)
                {
                    AddExceptionAndThrowAll(ex);
                }

                if (!errorTicket.Handled)
                {
                    // No handler claimed the error, so the original is wrapped at
                    // UnhandledEncodeError, appended, and everything is thrown.
                    AddExceptionAndThrowAll(new WicEncodeException(WicEncodeLocation.UnhandledEncodeError, encodeException));
                }

                if (errorTicket.RetryParameters is null) { throw new ArgumentNullException("errorTicket.Retry"); }
                WicEncodeParameters retryParams = errorTicket.RetryParameters;

                // Loop around and try again with the new WicEncodeParameters
                this.currentParameters = retryParams.ToFrozen();

                if (currentParameters.Output is null) { throw new ArgumentNullException("currentParameters.Output"); }
                // Rewinding before the next pass makes the retry overwrite the failed attempt's
                // bytes instead of appending after them.
                currentParameters.Output.Position = outputPosition;
                currentParameters.Output.SetLength(outputLength);
            }
        }
    }

    private void AddException(Exception ex)
    {
        exceptions.Add(ex);
    }

    private void AddExceptionAndThrowAll(Exception ex)
    {
        exceptions.Add(ex);
        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// Every handler gets OnPreviewError before any gets OnError, so handlers can update their own
    /// state, such as a failure counter, even when an earlier handler claims the error; the OnError
    /// pass stops at the first handler that sets Handled.
    /// </summary>
    protected virtual void RaiseEncodeError(WicEncoderErrorEventArgs e)
    {
        foreach (WicEncoderErrorHandler handler in errorHandlers)
        {
            handler.OnPreviewError(this, e);
        }

        foreach (WicEncoderErrorHandler handler in errorHandlers)
        {
            handler.OnError(this, e);

            if (e.Handled)
            {
                break;
            }
        }
    }

    private static void Encode(WicEncodeParameters parameters)
    {
        if (parameters.Source is null) { throw new ArgumentNullException("parameters.Source"); }
        if (parameters.Output is null) { throw new ArgumentNullException("parameters.Output"); }

        Encode(
             parameters.Source,
             parameters.Dpi,
             parameters.ExifPropertyItems,
             parameters.IptcPropertyItems,
             parameters.XmpPacket,
             parameters.CustomPropertyItems,
             parameters.Output,
             containerFormat: parameters.ContainerFormat,
             preferredVendor: parameters.PreferredVendor,
             encoderOptions: parameters.EncoderOptions,
             parameters.MetadataTranscoder,
             parameters.WriteSourceMode,
             parameters.ProgressCallback,
             parameters.ProgressCallbackSender,
             parameters.ProgressPercentStart);
    }

    /// <summary>
    /// Tags any failure with the stage it came from, which is how handlers tell a FrameWriteSource
    /// failure apart from failures at other stages.
    /// </summary>
    private static void Try(WicEncodeLocation location, Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            throw new WicEncodeException(location, ex);
        }
    }

    private static T Try<T>(WicEncodeLocation location, Func<T> func)
    {
        try
        {
            return func();
        }
        catch (Exception ex)
        {
            throw new WicEncodeException(location, ex);
        }
    }
}
