/*
 * Runs an image encode that can recover from failures. Each attempt encodes with the current
 * frozen parameters. On failure, the registered handlers inspect an error ticket and may supply
 * retry parameters. Before a retry, the output stream is rewound and truncated to its state before
 * the failed attempt, discarding partial writes. Every exception from every attempt is kept, and
 * when the encoder gives up they are all thrown together as one AggregateException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.FileTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Data
{
    internal partial class WicEncoder
    {
        public WicEncodeParameters InitialParameters => initialParameters;
        public WicEncodeParameters CurrentParameters => currentParameters;

        /// <summary>
        /// Frozen copy of the constructor's parameters. currentParameters starts as this same
        /// object and is replaced on each retry.
        /// </summary>
        private readonly WicEncodeParameters initialParameters;
        private WicEncodeParameters currentParameters;
        private readonly List<WicEncoderErrorHandler> errorHandlers = new();
        /// <summary>
        /// Collects every exception across all attempts; nothing here ever clears it.
        /// </summary>
        private readonly List<Exception> exceptions = new();

        public WicEncoder(WicEncodeParameters initialParameters)
        {
            ArgumentNullException.ThrowIfNull(initialParameters);

            this.initialParameters = initialParameters.ToFrozen();
            this.currentParameters = this.initialParameters;
        }

        public void AddErrorHandler(WicEncoderErrorHandler handler)
        {
            errorHandlers.Add(handler);
        }

        /// <summary>
        /// The loop returns only after a successful attempt; every other way out is a throw.
        /// </summary>
        public void Encode()
        {
            while (true)
            {
                WicEncodeParameters parameters = currentParameters;

                ArgumentNullException.ThrowIfNull(parameters.Output, "currentParameters.Output");

                // Captured from this attempt's output so a retry can restore it, even if the retry
                // parameters name the same stream again.
                long initialPosition = parameters.Output.Position;
                long initialLength = parameters.Output.Length;
                Exception? outerException = null;

                try
                {
                    Encode(parameters);
                }
                catch (Exception ex)
                {
                    outerException = ex;
                    AddException(ex);
                }

                if (outerException is null)
                {
                    return;
                }

                WicEncoderErrorEventArgs errorTicket = new(parameters, outerException);

                try
                {
                    RaiseEncodeError(errorTicket);
                }
                catch (Exception ex)
                {
                    // A handler that throws, including through Abort, ends the encode; its
                    // exception is thrown together with everything collected before it.
                    AddExceptionAndThrowAll(ex);
                }

                // No handler called Retry, so the original failure is wrapped as
                // UnhandledEncodeError and thrown with all the others.
                if (!errorTicket.Handled)
                {
                    var unhandledError = new WicEncodeException(
                        WicEncodeLocation.UnhandledEncodeError,
                        outerException);

                    AddExceptionAndThrowAll(unhandledError);
                }

                // Handled here implies Retry was called, because Abort also sets Handled but
                // throws before control returns.
                ArgumentNullException.ThrowIfNull(errorTicket.RetryParameters, "errorTicket.Retry");

                WicEncodeParameters retryParameters = errorTicket.RetryParameters.ToFrozen();
                currentParameters = retryParameters;

                ArgumentNullException.ThrowIfNull(currentParameters.Output, "currentParameters.Output");

                // For example, if the output stood at position 100 with length 100 and the failed
                // attempt wrote up to 5000, the next attempt starts again at position 100 with
                // length 100.
                currentParameters.Output.Position = initialPosition;
                currentParameters.Output.SetLength(initialLength);
            }
        }

        private void AddException(Exception ex)
        {
            exceptions.Add(ex);
        }

        private void AddExceptionAndThrowAll(Exception ex)
        {
            exceptions.Add(ex);
            // The AggregateException holds the failures in the order they occurred, ending with
            // this one.
            throw new AggregateException(exceptions);
        }

        /// <summary>
        /// Runs two passes. Every handler sees the preview first. Then OnError runs in registration
        /// order and stops at the first handler that marks the ticket handled, so earlier handlers
        /// take precedence.
        /// </summary>
        protected virtual void RaiseEncodeError(WicEncoderErrorEventArgs e)
        {
            foreach (var handler in errorHandlers)
            {
                handler.OnPreviewError(this, e);
            }

            foreach (var handler in errorHandlers)
            {
                handler.OnError(this, e);

                if (e.Handled)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Checks that a source and an output are present, then unpacks the parameter object into
        /// the positional Encode overload.
        /// </summary>
        private static void Encode(WicEncodeParameters parameters)
        {
            ArgumentNullException.ThrowIfNull(parameters.Source, "parameters.Source");
            ArgumentNullException.ThrowIfNull(parameters.Output, "parameters.Output");

            var containerFormat = parameters.ContainerFormat;
            var preferredVendor = parameters.PreferredVendor;
            var writeSourceMode = parameters.WriteSourceMode;

            Encode(
                parameters.Source,
                parameters.Dpi,
                parameters.ExifPropertyItems,
                parameters.IptcPropertyItems,
                parameters.XmpPacket,
                parameters.Output,
                containerFormat,
                preferredVendor,
                parameters.EncoderOptions,
                parameters.MetadataTranscoder,
                writeSourceMode,
                parameters.ProgressCallback,
                parameters.ProgressCallbackSender,
                parameters.ProgressPercentStart);
        }

        /// <summary>
        /// Wraps any failure with the stage where it happened, so handlers can filter by location,
        /// such as FrameWriteSource.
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
}
