/*
 * Pulls an image out of clipboard text that embeds it as a base64 data URI, such as HTML with an
 * img tag, and decodes it with the imaging factory. The text reader is created once from the
 * transaction, and each request reads its text again. The base class finds the first known
 * data-URI signature, cuts the payload at its closing quote, parenthesis or end marker, converts
 * it from base64 and wraps the bytes in a decoder. Subclasses then turn that decoder into a
 * result, and here that result is the image's pixel format and size.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PaintDotNet.Clipboard
{
    internal abstract class Base64BitmapClipboardReaderBase<T>
        : ClipboardReaderImpl<T>
        where T : class
    {
        private readonly IClipboardReader<string> reader;

        public Base64BitmapClipboardReaderBase(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.reader = transaction.CreateTextReader();
        }

        protected abstract T GetData(IBitmapDecoder decoder);

        protected abstract T GetIndirectData(IBitmapDecoder decoder);

        protected override bool OnIsDataMaybeAvailable()
        {
            // Availability is judged only by whether a signature occurs in the text, so a true
            // result does not promise that the payload decodes.
            if (!this.reader.IsDataMaybeAvailable())
            {
                return false;
            }

            string base64Data = this.reader.MaybeGetData();
            if (base64Data is not null)
            {
                foreach (string base64ImageSignature in Base64ImageSignatures)
                {
                    if (base64Data.Contains(base64ImageSignature, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected override T? OnMaybeGetDataT()
        {
            byte[]? base64Data = TryGetBase64Data();
            if (base64Data is null)
            {
                return null;
            }

            using MemoryStream stream = new(base64Data);
            using IBitmapDecoder decoder = ImagingFactory.Instance.CreateDecoder(stream, default, null, VendorIDs.Microsoft);
            // The stream and decoder are disposed when this method returns, so GetData must return
            // a value that no longer needs them.
            return GetData(decoder);
        }

        protected sealed override bool OnTryGetDataIndirect<TResult>(Func<T, TResult> callback, out TResult? result)
            where TResult : class
        {
            byte[]? base64Data = TryGetBase64Data();
            if (base64Data is null)
            {
                result = default;
                return false;
            }

            using MemoryStream stream = new(base64Data);
            using IBitmapDecoder decoder = ImagingFactory.Instance.CreateDecoder(stream, default, null, VendorIDs.Microsoft);
            // Here the indirect value is handed to the callback and then disposed if it is
            // disposable, so the callback's result must not keep using it.
            T value = GetIndirectData(decoder);
            result = callback(value);
            (value as IDisposable)?.Dispose();
            return true;
        }

        /// <summary>
        /// Holds one "data:{mime};base64," prefix for each MIME type of each installed decoder, for
        /// example "data:image/png;base64,". Which types appear depends on the decoders the factory
        /// reports.
        /// </summary>
        private static readonly string[] Base64ImageSignatures =
            EnumerateBase64ImageSignatures().ToArray();

        private static readonly string[] HtmlDataEndMarkers =
        [
            " ",
            "/>",
        ];

        private static IEnumerable<string> EnumerateBase64ImageSignatures()
        {
            foreach (IImagingComponentInfo componentInfo in ImagingFactory.GetDecoderInfos())
            {
                using RefHandle<IBitmapDecoderInfo> decoderInfo = componentInfo.Cast<IBitmapDecoderInfo>();

                foreach (string mimeType in decoderInfo.Value.MimeTypes)
                {
                    yield return $"data:{mimeType};base64,";
                }
            }
        }

        /// <summary>
        /// Returns null when there is no text, no signature, or the payload is not valid base64, so
        /// callers treat every failure the same way.
        /// </summary>
        private byte[]? TryGetBase64Data()
        {
            string? data = this.reader.MaybeGetData();
            if (data is null)
            {
                return null;
            }

            string? base64Data = TryGetBase64Text(data.AsSpan());
            if (base64Data is null)
            {
                return null;
            }

            byte[] result;
            try
            {
                result = Convert.FromBase64String(base64Data);
            }
            catch (FormatException)
            {
                return null;
            }

            return result;
        }

        private static string? TryGetBase64Text(ReadOnlySpan<char> data)
        {
            // An empty span means no signature was found. It also means a signature sat at the
            // very end of the text with no payload after it, and both cases return null.
            ReadOnlySpan<char> base64HtmlData = [];

            bool hasDelimiter = false;
            char delimiter = '\0';

            // The first signature in array order that occurs anywhere in the text wins, not the
            // one that appears earliest in the text.
            foreach (var base64ImageSignature in Base64ImageSignatures)
            {
                int base64HtmlDataIndex = data.IndexOf(base64ImageSignature.AsSpan(), StringComparison.OrdinalIgnoreCase);
                if (base64HtmlDataIndex >= 0)
                {
                    int delimitedValueStartIndex = base64HtmlDataIndex;
                    // A signature at index 0 has no preceding character and so gets no delimiter.
                    if (delimitedValueStartIndex > 0)
                    {
                        char c = data[delimitedValueStartIndex - 1];
                        // For src="data:image/png;base64,AAAA" the preceding quote becomes the
                        // delimiter, and the payload is cut at the next quote, giving AAAA. For
                        // url(data:...) the closing parenthesis is used instead.
                        if (c is '\'' or '\"')
                        {
                            hasDelimiter = true;
                            delimiter = c;
                        }
                        else if (c is '(')
                        {
                            hasDelimiter = true;
                            delimiter = ')';
                        }
                    }

                    base64HtmlData = data.Slice(base64HtmlDataIndex + base64ImageSignature.Length);
                    break;
                }
            }

            if (base64HtmlData.IsEmpty)
            {
                return null;
            }

            // If the closing delimiter is missing, the rest of the text is kept as the payload.
            if (hasDelimiter)
            {
                int delimiterIndex = base64HtmlData.IndexOf(delimiter);
                if (delimiterIndex >= 0)
                {
                    base64HtmlData = base64HtmlData.Slice(0, delimiterIndex).TrimEnd();
                }
            }
            else
            {
                // Without a delimiter, a space is tried before "/>". So in
                // data:image/png;base64,AAAA /> the cut happens at the space.
                foreach (var endMarker in HtmlDataEndMarkers)
                {
                    int delimiterIndex = base64HtmlData.IndexOf(endMarker.AsSpan(), StringComparison.OrdinalIgnoreCase);
                    if (delimiterIndex >= 0)
                    {
                        if (delimiterIndex == base64HtmlData.Length)
                        {
                            break;
                        }

                        base64HtmlData = base64HtmlData.Slice(0, delimiterIndex).TrimEnd();
                        break;
                    }
                }
            }

            return base64HtmlData.ToString();
        }
    }

    internal sealed class Base64BitmapMetadataClipboardReader
        : Base64BitmapClipboardReaderBase<ClipboardImageMetadata>
    {
        public Base64BitmapMetadataClipboardReader(IClipboardTransaction transaction)
            : base(transaction)
        {
        }

        protected override ClipboardImageMetadata GetData(IBitmapDecoder decoder)
        {
            // Metadata reads the same way whether it is requested directly or indirectly.
            return GetIndirectData(decoder);
        }

        protected override ClipboardImageMetadata GetIndirectData(IBitmapDecoder decoder)
        {
            using IIccBitmapSource metadataSource = decoder.GetIccBitmapSource();

            // Only the pixel format and size are copied out of the source, and the source is
            // disposed when this method returns.
            return new ClipboardImageMetadata
            {
                PixelFormat = metadataSource.PixelFormat,
                Size = metadataSource.Size,
            };
        }
    }
}
