/*
 * Extension methods that move data in and out of an IClipboardTransaction: raw bytes from spans,
 * pointers, stream callbacks and global-memory handles; text through the clipboard's text
 * marshaler; managed objects through its internal marshaler; and images, file-drop lists and
 * enhanced metafiles read from native formats. Writers wrap their source in a callback handed to
 * the transaction's own AddNativeData, so the bytes are copied when that callback runs rather than
 * inside these methods. Image reading asks a factory for one reader per format in a fixed order,
 * adapts that list to ICC or masked-bitmap readers, and merges it into a single combined reader.
 * The public members that take a managed object or a raw pointer with a long length are obsolete
 * as errors and either throw or only exist for compatibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.IO;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Clipboard;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Provides extension methods for <see cref="IClipboardTransaction"/>.
/// </summary>
public static class ClipboardTransactionExtensions
{
    /// <summary>
    /// Adds native data to a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The transaction object.</param>
    /// <param name="formatID">The numerical identifier for the clipboard format.</param>
    /// <param name="data">The data itself.</param>
    /// <remarks>
    /// This method makes the data immediately available to other processes. Consider using the overload with a callback,
    /// which alleviates unnecessary expenses at the time of the call.
    /// </remarks>
    /// <seealso cref="AddNativeData(IClipboardTransaction, uint, ExtentPtr{byte})"/>
    public static unsafe void AddNativeData(this IClipboardTransaction transaction, uint formatID, ReadOnlySpan<byte> data)
    {
        // Pins the span so its address stays fixed while the pointer-based overload runs; an empty
        // span yields a null reference here, which the fixed statement turns into a null pointer
        // with a length of zero.
        fixed (byte* pData = &data.GetPinnableReference())
        {
            // Delegates to the ExtentPtr overload, so both overloads share one copy path.
            AddNativeData(transaction, formatID, new ExtentPtr<byte>(pData, data.Length));
        }
    }

    /// <summary>
    /// Adds native data to a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The transaction object.</param>
    /// <param name="formatID">The numerical identifier for the clipboard format.</param>
    /// <param name="data">The data itself.</param>
    /// <remarks>
    /// This method makes the data immediately available to other processes. Consider using the overload with a callback,
    /// which alleviates unnecessary expenses at the time of the call.
    /// </remarks>
    public static unsafe void AddNativeData(this IClipboardTransaction transaction, uint formatID, ExtentPtr<byte> data)
    {
        Validate.IsNotNull(transaction);

        // Pointer and length are copied into locals so the lambda captures plain values rather
        // than the ExtentPtr struct.
        byte* pData = data.Ptr;
        nint dataLength = data.Length;

        // The transaction is told the byte count up front and gets a callback that fills a
        // destination buffer of that size; the copy happens only when the transaction invokes it.
        transaction.AddNativeData(
            formatID,
            data.Length,
            dst =>
            {
                // Rebuilds the source extent from the captured pointer and length, then copies it
                // into the destination the transaction supplied.
                ExtentPtr<byte> src = new(pData, dataLength);
                src.CopyTo(dst);
            });
    }

    /// <summary>
    /// Adds native data to a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The transaction object.</param>
    /// <param name="formatID">The numerical identifier for the clipboard format.</param>
    /// <param name="copyToStreamFn">A callback to invoke to write the data to a stream.</param>
    /// <remarks>
    /// This method makes the data immediately available to other processes. Consider using the overload with a callback,
    /// which alleviates unnecessary expenses at the time of the call.
    /// </remarks>
    /// <seealso cref="AddNativeData(IClipboardTransaction, uint, ExtentPtr{byte})"/>
    public static void AddNativeData(this IClipboardTransaction transaction, uint formatID, Action<Stream> copyToStreamFn)
    {
        // The transaction is checked before the profiling scope opens; the callback is checked
        // after it, so a null callback fails inside the scope.
        Validate.IsNotNull(transaction);

        using var profilingScope = Profiling.UseEnter($"formatID = {formatID}");

        Validate.IsNotNull(copyToStreamFn);

        using (Profiling.UseEnter("file stream"))
        {
            // The producer's output is staged in a session temp file with a 4096-byte buffer, so
            // its full length is known before the transaction is asked to reserve space.
            string sessionFileName = FileSystem.GetSessionFileName();
            FileStream tempFileStream = FileSystem.CreateTempFile(sessionFileName, 4096);

            using (Profiling.UseEnter("copyToStreamFn"))
            {
                // The producer writes its whole payload here; after it returns, the stream
                // position is at the end, which is why the read callback rewinds.
                copyToStreamFn(tempFileStream);
            }

            using (Profiling.UseEnter("transaction.AddNativeData"))
            {
                // The length is converted with checked, so a file larger than nint can hold throws
                // OverflowException instead of wrapping to a wrong size.
                transaction.AddNativeData(
                    formatID,
                    checked((nint)tempFileStream.Length),
                    data =>
                    {
                        // Rewinds to the start each time the callback runs, so reads begin at byte
                        // 0 even if the stream was moved since the write.
                        tempFileStream.Position = 0;

                        using (Profiling.UseEnter($"copy {data.Length} bytes"))
                        {
                            // ReadExactly fills the whole destination or throws, so a file shorter
                            // than the reserved size cannot leave part of the buffer unfilled
                            // silently.
                            tempFileStream.ReadExactly(data);
                        }
                    });
            }

            // Ownership of the temp stream is handed to an asynchronous release; the discard drops
            // the returned task rather than awaiting it.
            _ = DisposableUtil.FreeAsync(ref tempFileStream);
        }
    }

    /// <summary>
    /// Passes a global-memory handle to the transaction as a native-sized integer through its
    /// handle-taking overload.
    /// </summary>
    internal static void AddNativeData(this IClipboardTransaction transaction, uint formatID, HGLOBAL hGlobal)
    {
        transaction.AddNativeData(formatID, (nint)hGlobal);
    }

    /// <summary>
    /// Hands a GlobalMemoryStream's buffer to the transaction as a handle and returns whether
    /// anything was added.
    /// </summary>
    internal static bool MoveNativeData(this IClipboardTransaction transaction, uint formatID, GlobalMemoryStream hGlobalStream)
    {
        // An empty stream adds nothing and reports false, so callers can tell whether the format
        // was offered at all.
        if (hGlobalStream.Length == 0)
        {
            return false;
        }
        else
        {
            // Shrinks the allocation to the written length first, so the handle given away holds
            // only the data and no spare capacity.
            hGlobalStream.TrimExcess();

            // The raw handle is read while the stream still owns it; it is passed on before the
            // stream lets go of it.
            HGLOBAL hGlobal = hGlobalStream.DangerousGetHGlobal();
            transaction.AddNativeData(formatID, (nint)hGlobal);

            // After the handoff, the handle is detached from the stream's wrapper; the
            // null-conditional covers a stream that returns no wrapper.
            hGlobalStream.DetachHGlobal()?.DangerousDetach();
            // GC.KeepAlive keeps the stream reachable until after the detach, so it cannot be
            // finalized while its raw handle is still in use.
            GC.KeepAlive(hGlobalStream);

            return true;
        }
    }

    /// <summary>
    /// Retrieves native data from a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The transaction object.</param>
    /// <param name="formatID">The numerical identifier for the clipboard format.</param>
    /// <param name="readDataCallback">The callback to invoke.</param>
    /// <returns>
    /// <see langword="true"/> if the operation succeeded; otherwise, <see langword="false"/>.
    /// </returns>
    /// <remarks>
    /// <para>
    /// Use <see cref="IClipboardTransaction.IsNativeDataPresent"/> to determine if the data is available ahead of time without
    /// actually retrieving it.
    /// </para>
    /// </remarks>
    public static unsafe bool TryGetNativeData(
        this IClipboardTransaction transaction,
        uint formatID,
        Action<Stream> readDataCallback) // 'Action' instead of Action<ExtentPtr<byte>> for convenience
    {
        // Both arguments are checked together, and Check reports any failure only after all of
        // them have been examined.
        Validate.Begin()
            .IsNotNull(transaction)
            .IsNotNull(readDataCallback)
            .Check();

        // The bool result comes straight from the transaction's pointer-based read; this overload
        // only adapts the callback's argument.
        return transaction.TryGetNativeData(
            formatID,
            data =>
            {
                using UnmanagedMemoryStream temp = new(data.Ptr, data.Length);
                // The UnmanagedMemoryStream views the transaction's buffer directly and is
                // disposed when the callback returns, so it must not be kept or read afterwards.
                readDataCallback(temp);
            });
    }

    /// <summary>
    /// Builds a reader for T through the clipboard's managed-object marshaler and performs one read
    /// with it.
    /// </summary>
    internal static T? TryGetManagedObjectInternal<T>(this IClipboardTransaction transaction)
        where T : class
    {
        return CreateManagedObjectReaderInternal<T>(transaction).TryGetData();
    }

    /// <summary>
    /// The reader comes from the clipboard that owns this transaction, so it marshals with that
    /// clipboard's settings for T.
    /// </summary>
    internal static IClipboardReader<T> CreateManagedObjectReaderInternal<T>(this IClipboardTransaction transaction)
        where T : class
    {
        return transaction.Clipboard.CreateManagedObjectMarshalerInternal<T>().CreateReader(transaction);
    }

    /// <summary>
    /// Counterpart of the read path: builds a writer for T through the same marshaler and adds the
    /// object once.
    /// </summary>
    internal static void AddManagedObjectInternal<T>(this IClipboardTransaction transaction, T data)
        where T : class
    {
        CreateManagedObjectWriterInternal<T>(transaction).AddData(data);
    }

    /// <summary>
    /// Like the reader factory, this asks the owning clipboard's marshaler for a writer bound to
    /// this transaction.
    /// </summary>
    internal static IClipboardWriter<T> CreateManagedObjectWriterInternal<T>(this IClipboardTransaction transaction)
        where T : class
    {
        return transaction.Clipboard.CreateManagedObjectMarshalerInternal<T>().CreateWriter(transaction);
    }

    /// <summary>
    /// Creates a reader for text data.
    /// </summary>
    /// <param name="transaction">The clipboard transaction object.</param>
    /// <returns>
    /// A <see cref="IClipboardReader{T}"/> object that can be used to read text data from the transaction.
    /// </returns>
    public static IClipboardReader<string> CreateTextReader(this IClipboardTransaction transaction)
    {
        // Readers and writers for text come from the owning clipboard's text marshaler, bound to
        // this transaction.
        Validate.IsNotNull(transaction);

        return transaction.Clipboard.CreateTextMarshaler().CreateReader(transaction);
    }

    /// <summary>
    /// Creates a writer for text data.
    /// </summary>
    /// <param name="transaction">The clipboard transaction object.</param>
    /// <returns>
    /// A <see cref="IClipboardWriter{T}"/> object that can be used to write text data to the transaction.
    /// </returns>
    public static IClipboardWriter<string> CreateTextWriter(this IClipboardTransaction transaction)
    {
        // Same source as the text reader, but produces the writing side for this transaction.
        Validate.IsNotNull(transaction);

        return transaction.Clipboard.CreateTextMarshaler().CreateWriter(transaction);
    }

    /// <summary>
    /// Add text data to a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The clipboard transaction object.</param>
    /// <param name="text">The text data itself.</param>
    public static void AddText(this IClipboardTransaction transaction, string text)
    {
        // Creates a new text writer on every call and adds the string with it; argument checks
        // happen inside CreateTextWriter.
        transaction.CreateTextWriter()
            .AddData(text);
    }

    /// <summary>
    /// Determines if the clipboard transaction contains text data.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> if the transaction contains text data; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool ContainsText(this IClipboardTransaction transaction)
    {
        // Checks only for CF_TEXT and reads nothing, so it reports presence without decoding the
        // text.
        Validate.IsNotNull(transaction);

        // Any other text format the transaction holds does not count here, because only this one
        // format id is tested.
        return transaction.IsNativeDataPresent((uint)NativeDataFormats.CF_TEXT);
    }

    /// <summary>
    /// Attempts to retrieve text data from a clipboard transaction.
    /// </summary>
    /// <param name="transaction">The clipboard transaction object.</param>
    /// <returns>
    /// The text data in the transaction, or <see langword="null"/> if it doesn't exist or could not be retrieved.
    /// </returns>
    public static string? TryGetText(this IClipboardTransaction transaction)
    {
        // Reads once through a fresh text reader; a null result covers both absent and unreadable
        // text.
        return CreateTextReader(transaction).TryGetData();
    }

    /// <summary>
    /// Materializes the ICC-capable readers into an array and merges them into one combined reader
    /// from the owning clipboard.
    /// </summary>
    internal static IClipboardReader<IIccBitmapSource> CreateIccBitmapClipboardReader(this IClipboardTransaction transaction)
    {
        var readers = CreateIccBitmapClipboardReaders(transaction).ToArray();

        // The null-forgiving operator lets the array, which may hold null slots, pass where
        // non-null readers are declared.
        return transaction.Clipboard.CreateCombinedReader(readers!);
    }

    /// <summary>
    /// Maps each generic image reader onto an ICC bitmap reader, keeping one output per input so
    /// positions match the source list.
    /// </summary>
    internal static IEnumerable<IClipboardReader<IIccBitmapSource>?> CreateIccBitmapClipboardReaders(this IClipboardTransaction transaction)
    {
        foreach (var reader in transaction.CreateImageClipboardReaders())
        {
            if (reader is null)
            {
                // A null slot stays null, which keeps later readers at the same index as in the
                // source list.
                yield return null;
            }
            else if (reader is IClipboardReader<IIccBitmapSource> iccBitmapReader)
            {
                // Readers that already produce ICC bitmap sources pass through unchanged.
                yield return iccBitmapReader;
            }
            else if (reader is IClipboardReader<IMaskedBitmap>)
            {
                // No ICC support
                yield return null;
            }
            else
            {
                // Any reader type other than ICC bitmap or masked bitmap is treated as an internal
                // error rather than skipped.
                throw new InternalErrorException($"reader is unsupported type: {reader.GetType().FullName}");
            }
        }
    }

    /// <summary>
    /// Same merging as the ICC variant, but over readers that produce masked bitmaps.
    /// </summary>
    internal static IClipboardReader<IMaskedBitmap> CreateMaskedBitmapClipboardReader(this IClipboardTransaction transaction)
    {
        var readers = CreateMaskedBitmapClipboardReaders(transaction).ToArray();

        // As in the ICC variant, the null-forgiving operator lets null slots through to the
        // combined reader.
        return transaction.Clipboard.CreateCombinedReader(readers!);
    }

    /// <summary>
    /// Maps each generic image reader onto a masked-bitmap reader; unlike the ICC path, ICC readers
    /// are converted rather than dropped.
    /// </summary>
    internal static IEnumerable<IClipboardReader<IMaskedBitmap>?> CreateMaskedBitmapClipboardReaders(this IClipboardTransaction transaction)
    {
        foreach (var reader in transaction.CreateImageClipboardReaders())
        {
            if (reader is null)
            {
                // Null slots are kept so the output lines up one to one with the source readers.
                yield return null;
            }
            else if (reader is IClipboardReader<IMaskedBitmap> maskedReader)
            {
                // Masked-bitmap readers pass through unchanged.
                yield return maskedReader;
            }
            else if (reader is IClipboardReader<IIccBitmapSource> iccBitmapReader)
            {
                // An ICC reader is wrapped in an adapter that turns its output into a masked
                // bitmap, so those formats stay usable here.
                yield return new IccBitmapToMaskedBitmapClipboardReader(transaction, iccBitmapReader);
            }
            else
            {
                // Unknown reader types throw, the same rule as the ICC path.
                throw new InternalErrorException($"reader is unsupported type: {reader.GetType().FullName}");
            }
        }
    }

    internal static IEnumerable<IClipboardReader?> CreateImageClipboardReaders(this IClipboardTransaction transaction)
    {
        // Default image-reader list, built with the factory that yields ICC bitmap readers.
        return transaction.CreateImageClipboardReaders(new ClipboardIccBitmapReaderFactory());
    }

    /// <summary>
    /// Builds the same format list with a metadata factory, then casts each entry so the result is
    /// typed as metadata readers.
    /// </summary>
    internal static IEnumerable<IClipboardReader<ClipboardImageMetadata>?> CreateImageMetadataClipboardReaders(this IClipboardTransaction transaction)
    {
        return transaction
            .CreateImageClipboardReaders(new ClipboardImageMetadataReaderFactory())
            .Cast<IClipboardReader<ClipboardImageMetadata>?>();
    }

    internal static IClipboardReader<ClipboardImageMetadata> CreateImageMetadataClipboardReader(
        this IClipboardTransaction transaction)
    {
        // The enumerable is passed on without being copied into an array first, unlike the bitmap
        // variants.
        var readers = transaction.CreateImageMetadataClipboardReaders();
        return transaction.Clipboard.CreateCombinedReader(readers!);
    }

    internal static IEnumerable<IClipboardReader?> CreateImageClipboardReaders(
        this IClipboardTransaction transaction,
        IClipboardBitmapReaderFactory factory)
    {
        // Only the transaction is checked here; the factory is used as given.
        Validate.IsNotNull(transaction);

        // Collects the names of every native format present, dropping ids that have no name, so
        // later checks can test by name.
        string[] formatNames = transaction.GetNativeDataFormats()
            .Select(fid => transaction.TryGetNativeFormatName(fid))
            .WhereNotNull()
            .ToArray();

        var maskedBitmapReader = factory.CreateMaskedBitmapReader(transaction);
        var fileReader = factory.CreateFileDropReader(transaction);

        // When the transaction also offers the format named in this check, neither PNG reader is
        // created and both slots are left null.
        var pngReader = formatNames.Contains("PNG+Office Art") ? null : factory.CreatePngReader(transaction, "PNG");
        // Same rule for the MIME-named PNG format, tested against the same name as the line above.
        var pngMimeReader = formatNames.Contains("PNG+Office Art") ? null : factory.CreatePngReader(transaction, "image/png");

        // The remaining readers are created whatever formats are present; the factory may return
        // null for any of them.
        var dibv5Reader = factory.CreateDibV5Reader(transaction);
        var emfReader = factory.CreateEmfReader(transaction);
        var base64Reader = factory.CreateBase64Reader(transaction);

        // Returns exactly seven slots in this fixed order: masked bitmap, file drop, PNG, PNG
        // MIME, DIBv5, EMF, base64; any slot may be null.
        return [
            maskedBitmapReader,
            fileReader,
            pngReader,
            pngMimeReader,
            dibv5Reader,
            emfReader,
            base64Reader,
        ];
    }

    /// <summary>
    /// Decodes one native format with the imaging factory and applies the selector to the decoded
    /// bitmap while it is still alive.
    /// </summary>
    internal static bool MaybeGetWicData<TResult>(
        this IClipboardTransaction transaction,
        uint formatID,
        ContainerFormat? containerFormat,
        VendorID? preferredVendor,
        Func<IIccBitmapSource, TResult> selectorFn,
        [MaybeNullWhen(false)] out TResult data)
    {
        // The callback cannot assign the out parameter, so the selector's result goes into this
        // local and is copied out afterwards.
        TResult data0 = default!;

        var wasRetrieved = transaction.TryGetNativeData(
            formatID,
            stream =>
            {
                // containerFormat and preferredVendor are passed by ref into the decoder, so it
                // works on this method's local copies of the caller's values.
                using var decoder = ImagingFactory.Instance.CreateDecoder(
                    stream,
                    BitmapDecodeOptions.None,
                    ref containerFormat,
                    ref preferredVendor);
                // The selector runs before the decoder and bitmap source are disposed at the end
                // of the callback, so it must extract what it needs and not keep the source.
                using var iccBitmapSource = decoder.GetIccBitmapSource();
                data0 = selectorFn(iccBitmapSource);
            });

        // When the read fails the out value is reset to default, whatever the callback may have
        // assigned.
        data = wasRetrieved ? data0 : default!;

        return wasRetrieved;
    }

    /// <summary>
    /// Convenience form for reference results: returns the selector's value or null when the format
    /// could not be read.
    /// </summary>
    internal static TResult? MaybeGetWicData<TResult>(
        this IClipboardTransaction transaction,
        uint formatID,
        ContainerFormat? containerFormat,
        VendorID? preferredVendor,
        Func<IIccBitmapSource, TResult> selectorFn)
        where TResult : class
    {
        // A null return can mean a failed read or a selector that returned null; the two cases are
        // not told apart.
        return transaction.MaybeGetWicData(formatID, containerFormat, preferredVendor, selectorFn, out var data)
            ? data
            : null;
    }

    /// <summary>
    /// Parses a CF_HDROP block into file paths: null if the format is absent or cannot be read,
    /// otherwise an array that may be empty.
    /// </summary>
    internal static string[]? TryGetFileDropData(this IClipboardTransaction clipTx)
    {
        // Early exit keeps a missing format apart from a present but empty or malformed one, which
        // yields an empty array.
        if (!clipTx.IsNativeDataPresent((uint)NativeDataFormats.CF_HDROP))
        {
            return null;
        }

        // Filled by the callback below; stays empty when the header checks fail, so that case
        // returns an empty array.
        List<string> strings = [];

        unsafe
        {
            if (!clipTx.TryGetNativeData(
                (uint)NativeDataFormats.CF_HDROP,
                data =>
                {
                    // A buffer too small for the DROPFILES header is ignored, so the header is
                    // never read past the end of the data.
                    if (data.Length < sizeof(DROPFILES))
                    {
                        return;
                    }
                    else
                    {
                        // The header sits at the start of the buffer, and pFiles gives the byte
                        // offset from there to the name list.
                        DROPFILES* dropFiles = (DROPFILES*)data.Ptr;
                        // The offset is measured from the header start, not from the end of the
                        // header.
                        nint fileOffset = (nint)dropFiles->pFiles;

                        // An offset at or past the end means there are no names to read, so
                        // nothing is added.
                        if (fileOffset >= data.Length)
                        {
                            return;
                        }

                        // fWide picks the encoding: UTF-16 units when set, single bytes otherwise.
                        if (dropFiles->fWide)
                        {
                            // Unicode

                            ushort* pFileNames = (ushort*)((nint)dropFiles + fileOffset);
                            // The end is set after the last whole UTF-16 unit, rounding the byte
                            // count down to even; 100 bytes with offset 20 gives 80 bytes, 81
                            // remaining bytes also give 80.
                            ushort* pEnd = (ushort*)((nint)pFileNames + ((data.Length - fileOffset) / 2 * 2));
                            // pStringStart marks where the current name began and p scans forward
                            // from it.
                            ushort* pStringStart = pFileNames;
                            // Worked example: units a,0,b,c,0,0 give "a" then "bc"; at the second
                            // 0 the name would be empty, so the loop stops.
                            ushort* p = pFileNames;

                            // \0 to seperate strings, \0\0 signifies end of data
                            while (p < pEnd)
                            {
                                // Scans to the next terminator without going past pEnd, so an
                                // unterminated last name ends at the buffer end.
                                while (p < pEnd && *p != 0)
                                {
                                    ++p;
                                }

                                // An empty name means the double terminator was reached, which
                                // ends the list.
                                if (p == pStringStart)
                                {
                                    break;
                                }

                                // checked turns a name too long for int into an OverflowException
                                // rather than a wrong length.
                                int length = checked((int)(p - pStringStart));
                                // Copies the UTF-16 units into a managed string, excluding the
                                // terminator.
                                string str = new string((char*)pStringStart, 0, length);
                                strings.Add(str);

                                // The next name starts just after the terminator; if the scan hit
                                // pEnd instead, p moves past it and the outer loop exits.
                                pStringStart = p + 1;
                                ++p;
                            }
                        }
                        else
                        {
                            // ANSI

                            byte* pEnd = (byte*)((nint)dropFiles + data.Length);
                            // ANSI names start at the same offset but are read one byte per
                            // character up to the full buffer length.
                            byte* pFileNames = (byte*)((nint)dropFiles + fileOffset);
                            // Same scanning state as the UTF-16 branch, measured in bytes.
                            byte* pStringStart = pFileNames;
                            // p moves forward from the start of the name list; the loop rules
                            // below match the UTF-16 branch.
                            byte* p = pFileNames;

                            // Same loop shape as the UTF-16 branch: a \0 separates names and an
                            // empty name ends the list.
                            while (p < pEnd)
                            {
                                // Stops at a zero byte or at the end of the buffer, whichever
                                // comes first.
                                while (p < pEnd && *p != 0)
                                {
                                    // Advances one byte per step, so p never reads past pEnd.
                                    ++p;
                                }

                                // Reaching a zero immediately means the terminating empty name, so
                                // parsing stops.
                                if (p == pStringStart)
                                {
                                    // Names collected so far are kept when parsing stops here.
                                    break;
                                }

                                // Same overflow guard as the UTF-16 branch, counted in bytes.
                                int length = checked((int)(p - pStringStart));
                                // Builds the string from the byte range; the sbyte constructor
                                // decodes it with the runtime's default encoding.
                                string str = new string((sbyte*)pStringStart, 0, length);
                                // Each name is added in the order it appears in the list.
                                strings.Add(str);

                                // Steps past the zero byte to the start of the next name.
                                pStringStart = p + 1;
                                // Moves the scan pointer to the same place as pStringStart.
                                ++p;
                            }
                        }
                    }
                }))
            {
                // A failed read returns null even if the callback had already added some names.
                return null;
            }

            // strings will have been populated by the callback
            return strings.ToArray();
        }
    }

    /// <summary>
    /// Returns the clipboard's enhanced-metafile handle, or null when the format is absent, the
    /// handle is NULL, or a non-critical exception is thrown.
    /// </summary>
    internal static HENHMETAFILE? TryGetEmfHandle(this IClipboardTransaction clipTx)
    {
        try
        {
            // Presence is tested first, so the handle is only requested when the format exists.
            if (clipTx.IsNativeDataPresent((uint)NativeDataFormats.CF_ENHMETAFILE))
            {
                // The handle still belongs to the clipboard; callers that need their own copy must
                // duplicate it, as TryGetEmf does.
                var handle = (HENHMETAFILE)clipTx.TryGetNativeDataHandle((uint)NativeDataFormats.CF_ENHMETAFILE);
                return handle != HENHMETAFILE.NULL ? handle : null;
            }
        }
        catch (Exception ex)
        {
            // Critical exceptions are rethrown; all others are swallowed and fall through to the
            // null return.
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
        }

        // Reached when the format is absent or a non-critical exception was caught.
        return null;
    }

    /// <summary>
    /// Makes a private copy of the clipboard metafile and wraps it in a Metafile, returning null on
    /// any non-critical failure.
    /// </summary>
    internal static unsafe Metafile? TryGetEmf(this IClipboardTransaction clipTx)
    {
        // Tracks a copy this method still owns, so the catch block knows whether there is
        // something to delete.
        var localHandle = HENHMETAFILE.NULL;

        try
        {
            // The handle returned here is not owned by this method, so it is copied and never
            // deleted.
            var emfHandle = clipTx.TryGetEmfHandle();

            // Both checks are kept: a null result and a NULL handle each mean there is nothing to
            // copy.
            if (emfHandle is null || emfHandle == HENHMETAFILE.NULL)
            {
                return null;
            }

            // A null file name makes CopyEnhMetaFileW create an in-memory copy that this method
            // then owns.
            localHandle = Windows.CopyEnhMetaFileW(emfHandle.Value, null);

            // A NULL result means the copy failed; nothing was allocated, so there is nothing to
            // clean up.
            if (localHandle == HENHMETAFILE.NULL)
            {
                return null;
            }

            // With deleteEmf set, the Metafile takes over the handle and deletes it when disposed.
            var retMeta = new Metafile((nint)localHandle, deleteEmf: true);

            // Ownership has moved to the Metafile, so the local is cleared to keep the catch block
            // from deleting a handle it no longer owns.
            localHandle = HENHMETAFILE.NULL;
            return retMeta;
        }
        catch (Exception ex)
        {
            // If the copy succeeded but wrapping failed, the copy is still owned here and is
            // deleted to avoid leaking it.
            if (localHandle != HENHMETAFILE.NULL)
            {
                Windows.DeleteEnhMetaFile(localHandle);
            }

            // Cleanup runs before any rethrow, so even critical exceptions do not leak the copy.
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
        }

        // Reached when a non-critical exception was swallowed.
        return null;
    }

    /// <summary>
    /// Marked obsolete as an error, so code that calls it no longer compiles; it remains for binary
    /// compatibility.
    /// </summary>
    [Obsolete("Use the overload that takes a ClipboardDataCallback instead", true)]
    public static unsafe void AddNativeData(this IClipboardTransaction transaction, uint formatID, byte* pbData, long dataLength)
    {
        // The transaction is checked before the copy callback is registered.
        Validate.IsNotNull(transaction);

        // Registers a callback that copies dataLength bytes between the transaction's buffer and
        // pbData; pbData must stay valid until the callback runs.
        transaction.AddNativeData(
            formatID,
            dataLength,
            (pData, callbackDataLength) =>
            {
                // The copy length comes from the captured dataLength, not from the length passed
                // to the callback.
                BufferUtil.Copy(
                    pData,
                    pbData,
                    (nint)dataLength);
            });
    }

    /// <summary>
    /// Every member from here on is obsolete as an error, hidden from editor completion, and throws
    /// NotSupportedException.
    /// </summary>
    [Obsolete("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IClipboardReader<T> CreateManagedObjectReader<T>(IClipboardTransaction transaction)
        where T : class
    {
        // The transaction is checked before the unconditional throw, so a failed check takes the
        // place of NotSupportedException.
        Validate.IsNotNull(transaction);
        // Throws on every call; there is no path that returns a reader.
        throw new NotSupportedException("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.");
    }

    /// <summary>
    /// Writing counterpart of the obsolete reader factory, with the same check-then-throw behavior.
    /// </summary>
    [Obsolete("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static IClipboardWriter<T> CreateManagedObjectWriter<T>(IClipboardTransaction transaction)
        where T : class
    {
        // Same argument check as the reader factory, done before the throw.
        Validate.IsNotNull(transaction);
        // Throws on every call; there is no path that returns a writer.
        throw new NotSupportedException("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.");
    }

    /// <summary>
    /// Unlike the two factories above, this one throws without checking its arguments.
    /// </summary>
    [Obsolete("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void AddManagedObject<T>(IClipboardTransaction transaction, T data)
        where T : class
    {
        // Throws on every call, so the data argument is never used.
        throw new NotSupportedException("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.");
    }

    /// <summary>
    /// Obsolete read counterpart; like AddManagedObject, it checks nothing before throwing.
    /// </summary>
    [Obsolete("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.", true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static T? TryGetManagedObject<T>(IClipboardTransaction transaction)
        where T : class
    {
        // Throws on every call, so no value is ever returned.
        throw new NotSupportedException("This method is no longer available. Binary serialization has been removed from .NET and is not supported within Paint.NET. See https://devblogs.microsoft.com/dotnet/binaryformatter-removed-from-dotnet-9/ for more information.");
    }
}
