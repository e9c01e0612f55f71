/*
 * Accepts clipboard content only when it is exactly one dropped, existing file with a known image
 * extension, and turns that file into T through a bitmap decoder. A FileDropListClipboardReader on
 * the same transaction supplies the paths. They are matched against extensions gathered once from
 * every registered decoder, and the file is opened read-only with a decoder created for it. The
 * derived class decides what to build from that decoder. Every read repeats the path checks, so a
 * file that vanishes between calls simply yields no data.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PaintDotNet.Clipboard
{
    internal abstract class FileDropIccBitmapReaderBase<T>
        : ClipboardReaderImpl<T>
        where T : class
    {
        private IClipboardReader<string[]> reader;

        protected abstract T GetData(IBitmapDecoder decoder);
        protected abstract T GetIndirectData(IBitmapDecoder decoder);

        /// <summary>
        /// Built once per closed generic type, on first use. Several decoders may list the same
        /// extension, and the linear match below tolerates such duplicates.
        /// </summary>
        private static readonly string[] fileDropImageExtensions = EnumerateFileDropImageExtensions().ToArray();

        private static IEnumerable<string> EnumerateFileDropImageExtensions()
        {
            foreach (var imagingComponentInfo in ImagingFactory.Instance.EnumerateComponentInstances<IBitmapDecoderInfo>())
            {
                using RefHandle<IBitmapDecoderInfo> imagingComponentInfoHandle = imagingComponentInfo.CreateRefHandle();
                // Joining and then splitting on commas flattens entries that already hold several
                // comma-separated extensions. For example, ["a,b", " c"] becomes "a,b, c", then
                // "a", "b", " c", and after trimming "a", "b", "c"; empty pieces are dropped.
                string extensionsCsv = string.Join(',', imagingComponentInfoHandle.Value.FileExtensions);
                string[] extensions = extensionsCsv.Split(',');
                foreach (string extension in extensions)
                {
                    string trimmed = extension.Trim();
                    if (trimmed.Length > 0)
                    {
                        yield return trimmed;
                    }
                }
            }
        }

        private static bool IsImageFileName(string fileName)
        {
            // Path.GetExtension keeps the leading dot and returns an empty string when there is no
            // extension. The match ignores case, so table entries only match in that same dotted
            // form.
            string pathExtension = Path.GetExtension(fileName);
            foreach (string imageExtension in fileDropImageExtensions)
            {
                if (string.Equals(pathExtension, imageExtension, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        public FileDropIccBitmapReaderBase(IClipboardTransaction transaction)
            : base(transaction)
        {
            this.reader = new FileDropListClipboardReader(transaction);
        }

        protected override bool OnIsDataMaybeAvailable()
        {
            if (!this.reader.IsDataMaybeAvailable())
            {
                return false;
            }

            string[]? data = this.reader.MaybeGetData();
            // A drop of two or more files counts as no data, even if every file is an image.
            if (data is not null &&
                data.Length == 1 &&
                IsImageFileName(data[0]) &&
                File.Exists(data[0]))
            {
                return true;
            }

            return false;
        }

        protected override T? OnMaybeGetDataT()
        {
            string? filePath = TryGetFilePath();
            if (filePath is null)
            {
                return null;
            }

            using FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using IBitmapDecoder decoder = ImagingFactory.Instance.CreateDecoder(fileStream, BitmapDecodeOptions.None, null, VendorIDs.Microsoft);
            return GetData(decoder);
        }

        protected sealed override bool OnTryGetDataIndirect<TResult>(Func<T, TResult> callback, out TResult result)
        {
            string? filePath = TryGetFilePath();
            if (filePath is null)
            {
                result = default!;
                return false;
            }

            using FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using IBitmapDecoder decoder = ImagingFactory.Instance.CreateDecoder(fileStream, BitmapDecodeOptions.None, null, VendorIDs.Microsoft);
            // The callback runs while the file stream and decoder are still open. Afterwards the
            // data is disposed if it is disposable, and only then do the decoder and stream close.
            T data = GetIndirectData(decoder);
            result = callback(data);
            (data as IDisposable)?.Dispose();
            return true;
        }

        private string? TryGetFilePath()
        {
            string[]? files = this.reader.MaybeGetData();
            if (files is null)
            {
                return null;
            }

            if (files.Length != 1)
            {
                return null;
            }

            string filePath = files[0];
            if (!IsImageFileName(filePath))
            {
                return null;
            }

            if (!File.Exists(filePath))
            {
                return null;
            }

            return filePath;
        }
    }
}
