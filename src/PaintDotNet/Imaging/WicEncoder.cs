/*
 * Holds the inputs of a WIC encode and the exception raised when encoding fails.
 * WicEncodeException records a WicEncodeLocation and also folds it into its message.
 * WicEncodeParameters is a fluent builder: each Set method stores one value and returns the same
 * instance, until Freeze checks the required members and locks every Set method. Clone copies each
 * value into a new, unfrozen instance. ToFrozen relies on Clone so that a caller's unfrozen object
 * stays editable while a frozen copy is passed on.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Location is kept both as a property and in the message text, so handlers can branch on it
    /// without parsing Message.
    /// </summary>
    internal class WicEncodeException
        : ApplicationException
    {
        public WicEncodeLocation Location { get; }

        public WicEncodeException(WicEncodeLocation location)
            : base(AddLocationToMessage(null, location))
        {
            this.Location = location;
        }

        public WicEncodeException(string? message, WicEncodeLocation location)
            : base(AddLocationToMessage(message, location))
        {
            this.Location = location;
        }

        public WicEncodeException(WicEncodeLocation location, Exception? innerException)
            : base(AddLocationToMessage(null, location), innerException)
        {
            this.Location = location;
        }

        public WicEncodeException(string? message, WicEncodeLocation location, Exception? innerException)
            : base(AddLocationToMessage(message, location), innerException)
        {
            this.Location = location;
        }

        /// <summary>
        /// A null, empty or whitespace message gives only "location = X". Otherwise the location
        /// follows in parentheses, so the message "Write failed" with location X becomes "Write
        /// failed (location = X)".
        /// </summary>
        private static string AddLocationToMessage(string? message, WicEncodeLocation location)
        {
            return string.IsNullOrWhiteSpace(message)
                ? $"location = {location}"
                : $"{message} (location = {location})";
        }
    }

    /// <summary>
    /// Every Set method first calls VerifyNotFrozen, so after Freeze any Set call throws
    /// InvalidOperationException; the getters stay readable in both states.
    /// </summary>
    internal sealed class WicEncodeParameters
        : ICloneable
    {
        private bool isFrozen;

        public IBitmapSource? Source { get; private set; }
        public Vector2Double Dpi { get; private set; }
        /// <summary>
        /// The list members are stored as immutable arrays built by AsOrToImmutableArray, or null
        /// when null was passed, so they cannot change through the caller's collection afterwards.
        /// </summary>
        public IReadOnlyList<ExifPropertyItem>? ExifPropertyItems { get; private set; }
        public IReadOnlyList<IptcPropertyItem>? IptcPropertyItems { get; private set; }
        public XmpPacket? XmpPacket { get; private set; }
        public IReadOnlyList<CustomPropertyItem>? CustomPropertyItems { get; private set; }
        public Stream? Output { get; private set; }
        public ContainerFormat ContainerFormat { get; private set; }
        public VendorID? PreferredVendor { get; private set; }
        public IReadOnlyList<KeyValuePair<PropertyBagKey, object?>>? EncoderOptions { get; private set; }
        public IMetadataTranscoder? MetadataTranscoder { get; private set; }
        public WriteSourceMode WriteSourceMode { get; private set; }
        public ProgressEventHandler? ProgressCallback { get; private set; }
        public object? ProgressCallbackSender { get; private set; }

        /// <summary>
        /// Unlike the other members, this one has a public setter that does not check the frozen
        /// state; only SetProgressPercentStart does.
        /// </summary>
        public double ProgressPercentStart { get; set; }

        /// <summary>
        /// Only Source, Output and MetadataTranscoder are required; Check raises if any of them is
        /// null, and every other member may stay null or default.
        /// </summary>
        public void ValidateParameters()
        {
            Validate.Begin()
                .IsNotNull(this.Source, nameof(this.Source))
                .IsNotNull(this.Output, nameof(this.Output))
                .IsNotNull(this.MetadataTranscoder, nameof(this.MetadataTranscoder))
                .Check();
        }

        /// <summary>
        /// The new instance starts unfrozen, which is what lets the chained Set calls succeed.
        /// Source, Output, the callbacks and the other references are shared with this instance,
        /// not duplicated.
        /// </summary>
        public WicEncodeParameters Clone()
        {
            return new WicEncodeParameters()
                .SetSource(this.Source)
                .SetDpi(this.Dpi)
                .SetExifPropertyItems(this.ExifPropertyItems)
                .SetIptcPropertyItems(this.IptcPropertyItems)
                .SetXmpPacket(this.XmpPacket)
                .SetCustomPropertyItems(this.CustomPropertyItems)
                .SetOutput(this.Output)
                .SetContainerFormat(this.ContainerFormat)
                .SetPreferredVendor(this.PreferredVendor)
                .SetEncoderOptions(this.EncoderOptions)
                .SetMetadataTranscoder(this.MetadataTranscoder)
                .SetWriteSourceMode(this.WriteSourceMode)
                .SetProgressCallback(this.ProgressCallback)
                .SetProgressCallbackSender(this.ProgressCallbackSender)
                .SetProgressPercentStart(this.ProgressPercentStart);
        }

        object ICloneable.Clone() => this.Clone();

        public bool IsFrozen => this.isFrozen;

        /// <summary>
        /// Throws InvalidOperationException unless Freeze has completed on this instance.
        /// </summary>
        public void VerifyFrozen()
        {
            if (!this.IsFrozen)
            {
                throw new InvalidOperationException();
            }
        }

        private void VerifyNotFrozen()
        {
            if (this.IsFrozen)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Validation runs before the flag is set, so a failed validation leaves the instance
        /// unfrozen and still editable; calling Freeze a second time throws.
        /// </summary>
        public void Freeze()
        {
            this.VerifyNotFrozen();
            this.ValidateParameters();
            this.isFrozen = true;
        }

        /// <summary>
        /// Freezes this same instance in place when needed, so the caller's object becomes
        /// read-only; ToFrozen is the variant that leaves it editable.
        /// </summary>
        public WicEncodeParameters EnsureFrozen()
        {
            if (!this.IsFrozen)
            {
                this.Freeze();
            }

            return this;
        }

        /// <summary>
        /// An unfrozen instance is cloned and the clone is frozen, leaving this one editable; an
        /// instance that is already frozen is returned as is, with no copy.
        /// </summary>
        public WicEncodeParameters ToFrozen()
        {
            if (!this.IsFrozen)
            {
                return this.Clone().EnsureFrozen();
            }

            return this;
        }

        public WicEncodeParameters SetSource(IBitmapSource? source)
        {
            this.VerifyNotFrozen();
            this.Source = source;
            return this;
        }

        public WicEncodeParameters SetDpi(Vector2Double dpi)
        {
            this.VerifyNotFrozen();
            this.Dpi = dpi;
            return this;
        }

        public WicEncodeParameters SetExifPropertyItems(IEnumerable<ExifPropertyItem>? exifPropertyItems)
        {
            this.VerifyNotFrozen();
            this.ExifPropertyItems = exifPropertyItems?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetIptcPropertyItems(IEnumerable<IptcPropertyItem>? iptcPropertyItems)
        {
            this.VerifyNotFrozen();
            this.IptcPropertyItems = iptcPropertyItems?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetXmpPacket(XmpPacket? xmpPacket)
        {
            this.VerifyNotFrozen();
            this.XmpPacket = xmpPacket;
            return this;
        }

        public WicEncodeParameters SetCustomPropertyItems(IEnumerable<CustomPropertyItem>? customPropertyItems)
        {
            this.VerifyNotFrozen();
            this.CustomPropertyItems = customPropertyItems?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetOutput(Stream? output)
        {
            this.VerifyNotFrozen();
            this.Output = output;
            return this;
        }

        public WicEncodeParameters SetContainerFormat(in ContainerFormat containerFormat)
        {
            this.VerifyNotFrozen();
            this.ContainerFormat = containerFormat;
            return this;
        }

        public WicEncodeParameters SetPreferredVendor(in VendorID? preferredVendor)
        {
            this.VerifyNotFrozen();
            this.PreferredVendor = preferredVendor;
            return this;
        }

        public WicEncodeParameters SetEncoderOptions(IEnumerable<KeyValuePair<PropertyBagKey, object?>>? encoderOptions)
        {
            this.VerifyNotFrozen();
            this.EncoderOptions = encoderOptions?.AsOrToImmutableArray();
            return this;
        }

        public WicEncodeParameters SetMetadataTranscoder(IMetadataTranscoder? metadataTranscoder)
        {
            this.VerifyNotFrozen();
            this.MetadataTranscoder = metadataTranscoder;
            return this;
        }

        public WicEncodeParameters SetWriteSourceMode(WriteSourceMode writeSourceMode)
        {
            this.VerifyNotFrozen();
            this.WriteSourceMode = writeSourceMode;
            return this;
        }

        public WicEncodeParameters SetProgressCallback(ProgressEventHandler? progressCallback)
        {
            this.VerifyNotFrozen();
            this.ProgressCallback = progressCallback;
            return this;
        }

        public WicEncodeParameters SetProgressCallbackSender(object? progressCallbackSender)
        {
            this.VerifyNotFrozen();
            this.ProgressCallbackSender = progressCallbackSender;
            return this;
        }

        public WicEncodeParameters SetProgressPercentStart(double progressPercentStart)
        {
            this.VerifyNotFrozen();
            this.ProgressPercentStart = progressPercentStart;
            return this;
        }
    }
}
