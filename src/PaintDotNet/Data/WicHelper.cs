/*
 * Defines the types used to describe and report a WIC encode. WicEncodeException carries the
 * WicEncodeLocation where encoding failed and folds it into its message. WicEncodeParameters
 * gathers the encode inputs through chained Set methods that return the same instance. Freeze
 * validates those inputs and blocks further Set calls, while Clone and ToFrozen give an unfrozen
 * or a frozen copy for reuse.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.FileTypes;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.Data
{
    /// <summary>
    /// Represents an <see cref="Exception"/> thrown while encoding an image, tagged with the location where it occurred.
    /// </summary>
    internal class WicEncodeException
        : ApplicationException
    {
        /// <summary>
        /// Gets the location in a known sequence of events that the <see cref="WicEncodeException"/> was generated.
        /// </summary>
        public WicEncodeLocation Location { get; }

        /// <summary>
        /// Initializes a new <see cref="WicEncodeException"/> instance.
        /// </summary>
        /// <param name="location">The event where the <see cref="Exception"/> occured.</param>
        public WicEncodeException(WicEncodeLocation location)
            : base(AddLocationToMessage(null, location))
        {
            Location = location;
        }

        /// <summary>
        /// Initializes a new <see cref="WicEncodeException"/> instance.
        /// </summary>
        /// <param name="message">The message describing the exception condition.</param>
        /// <param name="location">The event where the <see cref="Exception"/> occured.</param>
        public WicEncodeException(string message, WicEncodeLocation location)
            : base(AddLocationToMessage(message, location))
        {
            Location = location;
        }

        /// <summary>
        /// Initializes a new <see cref="WicEncodeException"/> instance.
        /// </summary>
        /// <param name="location">The event where the <see cref="Exception"/> occured.</param>
        /// <param name="innerException">The inner <see cref="Exception"/> that caused the <see cref="WicEncodeException"/> to be thrown.</param>
        public WicEncodeException(WicEncodeLocation location, Exception innerException)
            : base(AddLocationToMessage(null, location), innerException)
        {
            Location = location;
        }

        /// <summary>
        /// Initializes a new <see cref="WicEncodeException"/> instance.
        /// </summary>
        /// <param name="message">The message describing the exception condition.</param>
        /// <param name="location">The event where the <see cref="Exception"/> occured.</param>
        /// <param name="innerException">The inner <see cref="Exception"/> that caused the <see cref="WicEncodeException"/> to be thrown.</param>
        public WicEncodeException(string message, WicEncodeLocation location, Exception innerException)
            : base(AddLocationToMessage(message, location), innerException)
        {
            Location = location;
        }

        /// <summary>
        /// Appends the location to the message, or uses the location alone when the message is
        /// null, empty or whitespace. For example, "Write failed" becomes "Write failed (location =
        /// X)" and null becomes "location = X", where X is the location's string form.
        /// </summary>
        private static string AddLocationToMessage(string? message, WicEncodeLocation location)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return $"{nameof(location)} = {location}";
            }
            else
            {
                return $"{message} ({nameof(location)} = {location})";
            }
        }
    }

    /// <summary>
    /// Builder for encoder inputs that becomes read-only through the Set methods after Freeze. Only
    /// Source and Output are required; every other property may stay at its default or null.
    /// </summary>
    internal sealed class WicEncodeParameters
        : ICloneable
    {
        /// <summary>
        /// Source and Output are non-nullable but start unset, and ValidateParameters is where a
        /// missing value is caught, so both must be set before Freeze.
        /// </summary>
        public IBitmapSource Source { get; private set; } = default!;
        public Vector2Double Dpi { get; private set; } = default!;
        public IReadOnlyList<ExifPropertyItem>? ExifPropertyItems { get; private set; }
        public IReadOnlyList<IptcPropertyItem>? IptcPropertyItems { get; private set; }
        public XmpPacket? XmpPacket { get; private set; }
        public Stream Output { get; private set; } = default!;
        public ContainerFormat ContainerFormat { get; private set; }
        public VendorID? PreferredVendor { get; private set; }
        /// <summary>
        /// Optional key/value settings for the encoder, held as an immutable array or null.
        /// </summary>
        public IReadOnlyList<KeyValuePair<PropertyBagKey, object?>>? EncoderOptions { get; private set; }
        public IMetadataTranscoder? MetadataTranscoder { get; private set; }
        public WriteSourceMode WriteSourceMode { get; private set; }
        public ProgressEventHandler? ProgressCallback { get; private set; }
        public object? ProgressCallbackSender { get; private set; }
        /// <summary>
        /// Has a public setter that does not check IsFrozen; SetProgressPercentStart does check it.
        /// </summary>
        public double ProgressPercentStart { get; set; }


        public WicEncodeParameters()
        {

        }

        /// <summary>
        /// Requires Source and Output to be non-null, and Freeze calls this so an incomplete set of
        /// parameters cannot be frozen.
        /// </summary>
        public void ValidateParameters()
        {
            Validate.Begin()
                .IsNotNull(Source, nameof(Source))
                .IsNotNull(Output, nameof(Output))
                .Check();
        }

        /// <summary>
        /// Copies every settable property into a new instance through the Set methods. IsFrozen is
        /// not copied, so the copy is unfrozen and editable even when this instance is frozen.
        /// </summary>
        public WicEncodeParameters Clone()
        {
            return new WicEncodeParameters()
                .SetSource(Source)
                .SetDpi(Dpi)
                .SetExifPropertyItems(ExifPropertyItems)
                .SetIptcPropertyItems(IptcPropertyItems)
                .SetXmpPacket(XmpPacket)
                .SetOutput(Output)
                .SetContainerFormat(ContainerFormat)
                .SetPreferredVendor(PreferredVendor)
                .SetEncoderOptions(EncoderOptions)
                .SetMetadataTranscoder(MetadataTranscoder)
                .SetWriteSourceMode(WriteSourceMode)
                .SetProgressCallback(ProgressCallback)
                .SetProgressCallbackSender(ProgressCallbackSender)
                .SetProgressPercentStart(ProgressPercentStart)
                ;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Starts false and is set only by Freeze; an instance cannot be unfrozen, only cloned.
        /// </summary>
        public bool IsFrozen { get; private set; }

        /// <summary>
        /// Lets consumers insist on a frozen instance, throwing InvalidOperationException
        /// otherwise.
        /// </summary>
        public void VerifyFrozen()
        {
            if (!IsFrozen)
            {
                throw new InvalidOperationException();
            }
        }

        private void VerifyNotFrozen()
        {
            if (IsFrozen)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Order matters here. It throws if already frozen, then validates, and sets IsFrozen only
        /// if validation did not throw, so a failed Freeze leaves the instance editable.
        /// </summary>
        public void Freeze()
        {
            VerifyNotFrozen();
            ValidateParameters();
            IsFrozen = true;
        }

        /// <summary>
        /// Idempotent form of Freeze that freezes this same instance in place when needed and
        /// returns it for chaining.
        /// </summary>
        public WicEncodeParameters EnsureFrozen()
        {
            if (!IsFrozen)
            {
                Freeze();
            }

            return this;
        }

        /// <summary>
        /// Never freezes this instance: a frozen one is returned as is, otherwise a frozen clone is
        /// returned and this one stays editable.
        /// </summary>
        public WicEncodeParameters ToFrozen()
        {
            return IsFrozen ? this : Clone().EnsureFrozen();
        }

        /// <summary>
        /// Each Set method throws InvalidOperationException once the instance is frozen, and
        /// returns this so calls can be chained.
        /// </summary>
        public WicEncodeParameters SetSource(IBitmapSource source)
        {
            VerifyNotFrozen();

            Source = source;
            return this;
        }

        public WicEncodeParameters SetDpi(Vector2Double dpi)
        {
            VerifyNotFrozen();

            Dpi = dpi;
            return this;
        }

        public WicEncodeParameters SetExifPropertyItems(IEnumerable<ExifPropertyItem>? exifPropertyItems)
        {
            VerifyNotFrozen();

            // A null sequence clears the items, and any other sequence is stored as an immutable
            // array.
            ExifPropertyItems = exifPropertyItems?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetIptcPropertyItems(IEnumerable<IptcPropertyItem>? iptcPropertyItems)
        {
            VerifyNotFrozen();

            IptcPropertyItems = iptcPropertyItems?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetXmpPacket(XmpPacket? xmpPacket)
        {
            VerifyNotFrozen();

            XmpPacket = xmpPacket;
            return this;
        }

        public WicEncodeParameters SetOutput(Stream output)
        {
            VerifyNotFrozen();

            Output = output;
            return this;
        }

        public WicEncodeParameters SetContainerFormat(in ContainerFormat containerFormat)
        {
            VerifyNotFrozen();

            ContainerFormat = containerFormat;
            return this;
        }

        public WicEncodeParameters SetPreferredVendor(in VendorID? preferredVendor)
        {
            VerifyNotFrozen();

            PreferredVendor = preferredVendor;
            return this;
        }

        public WicEncodeParameters SetEncoderOptions(IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions)
        {
            VerifyNotFrozen();

            EncoderOptions = encoderOptions?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetMetadataTranscoder(IMetadataTranscoder? metadataTranscoder)
        {
            VerifyNotFrozen();

            MetadataTranscoder = metadataTranscoder;
            return this;
        }

        public WicEncodeParameters SetWriteSourceMode(WriteSourceMode writeSourceMode)
        {
            VerifyNotFrozen();

            WriteSourceMode = writeSourceMode;
            return this;
        }

        public WicEncodeParameters SetProgressCallback(ProgressEventHandler? progressCallback)
        {
            VerifyNotFrozen();

            ProgressCallback = progressCallback;
            return this;
        }

        public WicEncodeParameters SetProgressCallbackSender(object? progressCallbackSender)
        {
            VerifyNotFrozen();

            ProgressCallbackSender = progressCallbackSender;
            return this;
        }

        public WicEncodeParameters SetProgressPercentStart(double progressPercentStart)
        {
            VerifyNotFrozen();

            ProgressPercentStart = progressPercentStart;
            return this;
        }
    }
}
