using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides an extension method for <see cref="IBitmapEncoder"/>.
    /// </summary>
    public static class BitmapEncoderExtensions
    {
        /// <summary>
        /// Creates a new frame, initialized with keys appropriate to its reference type.
        /// </summary>
        /// <param name="encoder">This <see cref="IBitmapEncoder"/>.</param>
        public static IBitmapFrameEncode CreateNewFrame(this IBitmapEncoder encoder)
        {
            // The encoder supplies an options bag for the frame. The frame is initialized with it,
            // then it is disposed, because the frame needs it only during Initialize.
            IBitmapFrameEncode result = encoder.CreateNewFrame(out IPropertyBag2 frameOptions);
            result.Initialize(frameOptions);
            frameOptions.Dispose();

            return result;
        }

        /// <summary>
        /// Sets the color contexts for the underlying image.
        /// </summary>
        /// <param name="encoder">This <see cref="IBitmapEncoder"/>.</param>
        /// <param name="colorContexts">A <see cref="IReadOnlyList{T}">IReadOnlyList&lt;IColorContext&gt;</see> representing the color contexts to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="encoder"/> is <see langword="null"/>.<br/>-or-<br/><paramref name="colorContexts"/> is <see langword="null"/>.</exception>
        public static void SetColorContexts(this IBitmapEncoder encoder, IReadOnlyList<IColorContext> colorContexts)
        {
            // Only colorContexts is checked here. encoder is checked by the overload, which also
            // handles the range over the whole list.
            Diagnostics.Validate.IsNotNull(colorContexts, nameof(colorContexts));
            SetColorContexts(encoder, colorContexts, 0, colorContexts.Count);
        }

        /// <summary>
        /// Sets the color contexts for the underlying image.
        /// </summary>
        /// <param name="encoder">This <see cref="IBitmapEncoder"/>.</param>
        /// <param name="colorContexts">A <see cref="IReadOnlyList{T}">IReadOnlyList&lt;IColorContext&gt;</see> representing the color contexts to use.</param>
        /// <param name="startIndex">The zero-based index in <paramref name="colorContexts"/> at which to begin providing color contexts to the encoder.</param>
        /// <param name="length">The number of color context items to provide to the encoder.</param>
        /// <exception cref="ArgumentNullException"><paramref name="encoder"/> is <see langword="null"/>.</exception>
        public static void SetColorContexts(this IBitmapEncoder encoder, IReadOnlyList<IColorContext> colorContexts, int startIndex, int length)
        {
            // startIndex and length are passed to GetSpanAdapter without checks here.
            Diagnostics.Validate.IsNotNull(encoder, nameof(encoder));
            using var adapter = colorContexts.GetSpanAdapter(startIndex, length);
            // The adapter presents the chosen range as a span. The using statement disposes it
            // once the encoder has taken the contexts.
            encoder.SetColorContexts(adapter);
        }
    }
}
