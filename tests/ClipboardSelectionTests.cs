/*
 * Round-trips a selection outline through an in-memory implementation of the clipboard interfaces.
 * The selection marshaler's writer stores its text through AddNativeData. The text reader and the
 * selection reader then read the bytes back through TryGetNativeData, and the test compares the
 * polygons and their bounds.
 */
using PaintDotNet;
using PaintDotNet.Clipboard;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class ClipboardSelectionTests
{
    /// <summary>
    /// An in-memory clipboard session: formats are byte arrays, registered names get IDs from
    /// 0xC000 on as the system gives them.
    /// </summary>
    private sealed class MemoryClipboardTransaction : IClipboardTransaction, IClipboard
    {
        /// <summary>
        /// Maps each format ID to its bytes. Adding data for an ID that already exists replaces the
        /// earlier bytes.
        /// </summary>
        private readonly Dictionary<uint, byte[]> data = [];
        /// <summary>
        /// Maps names to IDs. Because an ID is taken from the current count, IDs stay dense and a
        /// repeated name keeps its first ID.
        /// </summary>
        private readonly Dictionary<string, uint> formatIDs = [];

        public IClipboard Clipboard => this;

        public bool IsDisposed { get; private set; }

        public void Dispose() => this.IsDisposed = true;

        /// <summary>
        /// Open returns the same object, so the transaction and the clipboard share one store.
        /// Dispose only sets the flag.
        /// </summary>
        public IClipboardTransaction Open(IntPtr window) => this;

        public void Empty() => this.data.Clear();

        public uint RegisterNativeFormat(string formatName)
        {
            if (!this.formatIDs.TryGetValue(formatName, out uint id))
            {
                id = 0xC000u + (uint)this.formatIDs.Count;
                this.formatIDs.Add(formatName, id);
            }

            return id;
        }

        public IReadOnlyList<uint> GetNativeDataFormats() => this.data.Keys.ToList();

        public string? TryGetNativeFormatName(uint formatID) =>
            this.formatIDs.FirstOrDefault(kv => kv.Value == formatID).Key;

        public bool IsNativeDataPresent(uint formatID) => this.data.ContainsKey(formatID);

        /// <summary>
        /// Always 0, so callers get no handle and must take the callback paths.
        /// </summary>
        public nint TryGetNativeDataHandle(uint formatID) => 0;

        public unsafe bool TryGetNativeData(uint formatID, ClipboardDataCallback readDataCallback)
        {
            // An absent format returns false without invoking the callback.
            if (!this.data.TryGetValue(formatID, out byte[]? bytes))
            {
                return false;
            }

            // The array is pinned only while the callback runs, so the extent is valid just for
            // that call.
            fixed (byte* p = bytes)
            {
                readDataCallback(new ExtentPtr<byte>(p, bytes.Length));
            }

            return true;
        }

        public unsafe void AddNativeData(uint formatID, nint dataLength, ClipboardDataCallback writeDataCallback)
        {
            // The requested length sizes the array, which the writer fills in place before it is
            // stored.
            byte[] bytes = new byte[dataLength];
            fixed (byte* p = bytes)
            {
                writeDataCallback(new ExtentPtr<byte>(p, bytes.Length));
            }

            this.data[formatID] = bytes;
        }

        /// <summary>
        /// The handle-based and obsolete overloads throw, so any use of them ends the test with an
        /// exception.
        /// </summary>
        public void AddNativeData(uint formatID, nint hGlobal) => throw new NotSupportedException();

        [Obsolete]
        public bool TryGetNativeData(uint formatID, ClipboardNativeDataCallback readDataCallback) => throw new NotSupportedException();

        [Obsolete]
        public void AddNativeData(uint formatID, long dataLength, ClipboardNativeDataCallback writeDataCallback) => throw new NotSupportedException();
    }

    /// <summary>
    /// Copy Selection writes the outline as JSON text (CF_UNICODETEXT) through the selection
    /// marshaler and the text marshaler; pasting it reads the same polygons and bounds back.
    /// </summary>
    [Fact]
    public void SelectionRoundTripsThroughClipboardText()
    {
        IReadOnlyList<IReadOnlyList<Point2Double>> polygons =
        [
            [new Point2Double(0, 0), new Point2Double(10, 0), new Point2Double(10, 5.5)],
            [new Point2Double(1.25, 2), new Point2Double(3, 6), new Point2Double(0.1, 4)],
        ];

        var tx = new MemoryClipboardTransaction();
        new SelectionClipboardMarshaler().CreateWriter(tx).AddData(polygons);

        string? text = tx.TryGetText();
        Assert.NotNull(text);
        // "polygonList" is a property name expected in the JSON text.
        Assert.Contains("polygonList", text);

        ISelectionClipboardReader reader = new SelectionClipboardMarshaler().CreateReader(tx);
        Assert.True(reader.IsDataMaybeAvailable());

        IReadOnlyList<IReadOnlyList<Point2Double>>? pasted = reader.MaybeGetData();
        Assert.NotNull(pasted);
        Assert.Equal(polygons.Count, pasted!.Count);
        for (int i = 0; i < polygons.Count; ++i)
        {
            Assert.Equal(polygons[i], pasted[i].ToArray());
        }

        // The union of both polygons runs from x 0 to 10 and y 0 to 6, giving (0, 0, 10, 6).
        Assert.Equal(new RectDouble(0, 0, 10, 6), reader.TryGetSelectionBounds());
    }
}
