/*
 * Wraps one open session on the Win32 clipboard. Create opens the clipboard for a window before it
 * builds the object, and Dispose closes it, so each instance stands for a successful OpenClipboard
 * paired with a CloseClipboard. Most operations first call VerifyAccess, which restricts use to
 * the creating thread and to an undisposed instance. Reads give a callback a temporary view of a
 * locked global memory block. Writes allocate and fill such a block and pass it to
 * SetClipboardData, freeing it themselves only if that hand-off does not succeed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using DiagEvents = PaintDotNet.Diagnostics.Systrace;

namespace PaintDotNet.Clipboard;

internal sealed class ClipboardTransaction
    : Disposable, IClipboardTransaction
{
    // Predefined clipboard formats:
    //   https://learn.microsoft.com/en-us/windows/win32/dataxchg/standard-clipboard-formats
    private static readonly IReadOnlyDictionary<uint, string> predefinedClipboardFormats = new Dictionary<uint, string>
    {
        { 1, "CF_TEXT" },
        { 2, "CF_BITMAP" },
        { 3, "CF_METAFILEPICT" },
        { 4, "CF_SYLK" },
        { 5, "CF_DIF" },
        { 6, "CF_TIFF" },
        { 7, "CF_OEMTEXT" },
        { 8, "CF_DIB" },
        { 9, "CF_PALETTE" },
        { 10, "CF_PENDATA" },
        { 11, "CF_RIFF" },
        { 12, "CF_WAVE" },
        { 13, "CF_UNICODETEXT" },
        { 14, "CF_ENHMETAFILE" },
        { 15, "CF_HDROP" },
        { 16, "CF_LOCALE" },
        { 17, "CF_DIBV5" },
    };

    private IClipboard? clipboard;
    private readonly int threadID;
    private HWND hwnd;

    public static ClipboardTransaction Create(IClipboard clipboard, nint hwnd)
    {
        return Create(clipboard, (HWND)hwnd);
    }

    private static ClipboardTransaction Create(IClipboard clipboard, HWND hwnd)
    {
        Validate
            .Begin()
            .IsNotNull(clipboard)
            .IsNotZero((nint)hwnd, nameof(hwnd))
            .Check();

        // The clipboard is opened before construction, so a failure (for example, when another
        // window holds the clipboard open) throws and leaves no object whose Dispose would call
        // CloseClipboard without a matching open.
        if (OpenClipboard(hwnd) == FALSE)
        {
            var error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(OpenClipboard)}() returned FALSE", error);
        }

        return new ClipboardTransaction(clipboard, hwnd);
    }

    private ClipboardTransaction(IClipboard clipboard, HWND hwnd)
    {
        this.clipboard = Validate.IsNotNull(clipboard);
        // Records the creating thread so that CheckAccess can compare against it later.
        this.threadID = Environment.CurrentManagedThreadId;
        this.hwnd = hwnd;
    }

    protected override void Dispose(bool disposing)
    {
        // Runs for both values of disposing and discards the result, so closing the clipboard
        // cannot throw out of Dispose.
        _ = CloseClipboard();
        this.hwnd = HWND.NULL;

        base.Dispose(disposing);
    }

    public IClipboard Clipboard => this.clipboard!;

    public bool CheckAccess()
    {
        return this.threadID == Environment.CurrentManagedThreadId;
    }

    /// <summary>
    /// The thread is checked before disposal, so a disposed transaction used from another thread
    /// reports InvalidOperationException, not ObjectDisposedException.
    /// </summary>
    public void VerifyAccess()
    {
        if (!this.CheckAccess())
        {
            throw new InvalidOperationException($"Can only use this object on the thread that it was created one");
        }

        if (this.IsDisposed)
        {
            throw new ObjectDisposedException(this.GetType().FullName);
        }
    }

    public void Empty()
    {
        this.VerifyAccess();

        // EmptyClipboard also makes the window that opened the clipboard its owner; on failure
        // this throws with the Win32 error.
        if (EmptyClipboard() == FALSE)
        {
            var error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(EmptyClipboard)}() returned FALSE", error);
        }
    }

    public uint RegisterNativeFormat(string formatName)
    {
        _ = Validate.IsNotNullOrWhiteSpace(formatName);
        this.VerifyAccess();

        uint id;
        unsafe
        {
            // Pins the string so its UTF-16 characters can be passed as a null-terminated wide
            // string, since .NET strings keep a terminating null after their characters.
            fixed (char* pFormatName = formatName)
            {
                id = RegisterClipboardFormatW(pFormatName);
            }
        }

        // Zero is the API's failure value; registering the same name again returns the same
        // nonzero id.
        if (id == 0)
        {
            var error = Marshal.GetLastSystemError();
            WindowsUtil.ThrowWin32Error($"{nameof(RegisterClipboardFormatW)}() returned 0", error);
        }

        return id;
    }

    public IReadOnlyList<uint> GetNativeDataFormats()
    {
        this.VerifyAccess();

        var formats = new List<uint>();

        // EnumClipboardFormats(0) yields the first format and each later call yields the next one;
        // a zero return ends the walk, so an empty clipboard gives an empty list.
        for (uint format = EnumClipboardFormats(0);
                  format != 0;
                  format = EnumClipboardFormats(format))
        {
            formats.Add(format);
        }

        return formats;
    }

    public string? TryGetNativeFormatName(uint formatID)
    {
        this.VerifyAccess();

        if (predefinedClipboardFormats.TryGetValue(formatID, out var name))
        {
            return name;
        }

        unsafe
        {
            // With this buffer, GetClipboardFormatNameW writes at most 255 characters plus a
            // terminator and returns the count without the terminator, or zero when the id has no
            // name.
            const int bufferMaxLength = 256;
            char* buffer = stackalloc char[bufferMaxLength];
            var actualLength = GetClipboardFormatNameW(formatID, buffer, bufferMaxLength);
            if (actualLength == 0)
            {
                return null;
            }
            else
            {
                // Copies exactly actualLength characters out of the stack buffer, whose address
                // travels as the nint state and stays valid because string.Create runs the
                // callback before it returns. For example, a 9-character name gives actualLength 9
                // and a 9-character string.
                return string.Create(
                    actualLength,
                    (nint)buffer,
                    (dst, state) =>
                    {
                        var src = new ReadOnlySpan<char>((void*)state, dst.Length);
                        src.CopyTo(dst);
                    });
            }
        }
    }

    public bool IsNativeDataPresent(uint formatID)
    {
        this.VerifyAccess();
        return IsClipboardFormatAvailable(formatID) != FALSE;
    }

    /// <summary>
    /// Zero comes back when GetClipboardData fails, including when the format is absent; unlike
    /// TryGetNativeData, no lock is taken.
    /// </summary>
    public nint TryGetNativeDataHandle(uint formatID)
    {
        this.VerifyAccess();
        // This returns a HANDLE, which is a reusable handle to the backing data. No
        // need to unlock/globalfree it.
        return (nint)GetClipboardData(formatID);
    }

    public unsafe bool TryGetNativeData(uint formatID, ClipboardDataCallback readDataCallback)
    {
        _ = Validate.IsNotNull(readDataCallback);

        this.VerifyAccess();

        // Checking availability first lets an absent format return false without calling
        // GetClipboardData.
        if (IsClipboardFormatAvailable(formatID) == FALSE)
        {
            return false;
        }

        HGLOBAL hGlobal = HGLOBAL.NULL;
        void* ptr = null;

        try
        {
            hGlobal = (HGLOBAL)GetClipboardData(formatID);
            if (hGlobal == HGLOBAL.NULL)
            {
                return false;
            }

            // A size of zero means there are no readable bytes (GlobalSize also returns zero on
            // failure), so the callback is never invoked with an empty extent.
            nuint dataLength = GlobalSize(hGlobal);
            if (dataLength == 0)
            {
                return false;
            }

            // The extent given to the callback is valid only while this lock is held; the block
            // belongs to the clipboard, so it is unlocked here but never freed.
            ptr = GlobalLock(hGlobal);
            if (ptr == null)
            {
                return false;
            }

            // The checked conversion turns a size that nint cannot hold into an OverflowException
            // before the callback runs.
            var extentPtr = new ExtentPtr<byte>((byte*)ptr, checked((nint)dataLength));
            readDataCallback(extentPtr);

            return true;
        }
        finally
        {
            // Unlocks only when GlobalLock succeeded, and runs even when the callback throws.
            if (ptr != null)
            {
                GlobalUnlock(hGlobal);
                hGlobal = HGLOBAL.NULL;
                ptr = null;
            }
        }
    }

    /// <summary>
    /// Adapts the legacy pointer-and-length callback by unpacking the extent.
    /// </summary>
    [Obsolete]
    unsafe bool IClipboardTransaction.TryGetNativeData(uint formatID, ClipboardNativeDataCallback readDataCallback)
    {
        return
            this.TryGetNativeData(
                formatID,
                data => readDataCallback(data.Ptr, data.Length)
            );
    }

    /// <summary>
    /// Allocates dataLength zero-filled bytes, lets the callback fill them while they are locked,
    /// then transfers the block to the clipboard. For example, a dataLength of 4096 with a callback
    /// that writes 100 bytes stores 4096 bytes, of which the last 3996 are zero.
    /// </summary>
    public unsafe void AddNativeData(uint formatID, nint dataLength, ClipboardDataCallback writeDataCallback)
    {
        Validate
            .Begin()
            .IsNotNull(writeDataCallback)
            .IsNotNegative((long)dataLength, nameof(dataLength))
            .Check();

        this.VerifyAccess();

        using var eventScope = DiagEvents.BeginEvent("ClipboardTransaction::AddNativeData");

        // ...add native data to the clipboard like so:
        //      https://learn.microsoft.com/en-us/windows/desktop/DataXchg/using-the-clipboard#_win32_Add_to_Clipboard
        //      https://learn.microsoft.com/en-us/windows/win32/dataxchg/using-the-clipboard#adding-data-to-the-clipboard

        // ...hGlobal must be allocated with the GMEM_MOVEABLE flag.
        var hGlobal = HGLOBAL.NULL;
        void* dataPtr = null;
        // Becomes true only after SetClipboardData succeeds. The finally frees hGlobal while this
        // is false, because until then this method still owns the memory.
        bool returnValue = false;

        try
        {
            // https://learn.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-globalalloc
            using (var _1 = DiagEvents.BeginEvent("GlobalAlloc"))
            {
                hGlobal = GlobalAlloc(GMEM_MOVEABLE | GMEM_ZEROINIT, checked((nuint)dataLength));
            }

            if (hGlobal == HGLOBAL.NULL)
            {
                var error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(GlobalAlloc)}({dataLength:N0}) returned NULL", error);
            }

            // ...the memory must be locked before it can be written.
            // https://learn.microsoft.com/en-us/windows/desktop/api/winbase/nf-winbase-globallock
            using (var _1 = DiagEvents.BeginEvent("GlobalLock"))
            {
                dataPtr = GlobalLock(hGlobal);
            }

            if (dataPtr == null)
            {
                var error = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error($"{nameof(GlobalLock)}() returned NULL", error);
            }

            // Put the specified data into the clipboard.
            using (var _1 = DiagEvents.BeginEvent("writeDataCallback"))
            {
                var dataExtent = new ExtentPtr<byte>((byte*)dataPtr, dataLength);
                writeDataCallback(dataExtent);
            }

            BOOL globalUnlockResult;

            using (var _1 = DiagEvents.BeginEvent("GlobalUnlock"))
            {
                globalUnlockResult = GlobalUnlock(hGlobal);
            }

            // A FALSE result with a zero error code is treated as success and the write continues;
            // only a nonzero error aborts, and the finally then frees the block.
            if (globalUnlockResult == FALSE)
            {
                var error = Marshal.GetLastSystemError();

                // ### OTHER WEIRD UNDOCUMENTED BEHAVIOR ###
                // We've seen instances in the wild where GlobalUnlock returns FALSE, but
                // GetLastError() returns ERROR_SUCCESS, even though MSDN explicitly says
                // that this can't happen!
                if (error != 0)
                {
                    WindowsUtil.ThrowWin32Error($"{nameof(GlobalUnlock)}() returned FALSE", error);
                }
            }

            // Cleared before the hand-off so that the finally does not unlock the block a second
            // time.
            dataPtr = null;

            // If this throws, returnValue stays false and the finally frees the block; once it
            // returns, the clipboard owns hGlobal and this method must not free it.
            this.AddNativeData(formatID, hGlobal);
            returnValue = true;

            return;
        }
        finally
        {
            if (dataPtr != null)
            {
                using (var _1 = DiagEvents.BeginEvent("GlobalUnlock"))
                {
                    _ = GlobalUnlock(hGlobal);
                }

                dataPtr = null;
            }

            if (!returnValue)
            {
                if (hGlobal != HGLOBAL.NULL)
                {
                    using (var _3 = DiagEvents.BeginEvent("GlobalFree"))
                    {
                        _ = GlobalFree(hGlobal);
                        hGlobal = HGLOBAL.NULL;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands an already filled moveable block to the clipboard. Ownership passes to the system only
    /// on success, so after an exception the caller must still free the block.
    /// </summary>
    public void AddNativeData(uint formatID, nint hGlobal)
    {
        this.AddNativeData(formatID, (HGLOBAL)hGlobal);
    }

    public void AddNativeData(uint formatID, HGLOBAL hGlobal)
    {
        HANDLE clipboardResult;
        using (var _ = DiagEvents.BeginEvent("SetClipboardData"))
        {
            clipboardResult = SetClipboardData(formatID, (HANDLE)hGlobal);
        }

        if (clipboardResult == HANDLE.NULL)
        {
            var error = Marshal.GetLastSystemError();
            // A NULL result with no error code is reported as ERROR_BAD_LENGTH, with the block's
            // size in the message.
            if (error == 0)
            {
                // ### OTHER WEIRD UNDOCUMENTED BEHAVIOR ###
                // If we've come this far, then we've seen SetClipboardData() return NULL for
                // some reason lately. It might either be due to being somehow out of memory, or
                // the data is too large.
                var dataSize = GlobalSize(hGlobal);
                WindowsUtil.ThrowWin32Error($"{nameof(SetClipboardData)}() returned NULL, GetLastError() returned ERROR_SUCCESS, data size is {dataSize:N0} bytes", ERROR_BAD_LENGTH);
                return;
            }

            WindowsUtil.ThrowWin32Error($"{nameof(SetClipboardData)}() returned NULL", error);
        }
    }

    /// <summary>
    /// Legacy overload: a long length that does not fit in nint, such as one over int.MaxValue in a
    /// 32-bit process, throws OverflowException.
    /// </summary>
    [Obsolete]
    unsafe void IClipboardTransaction.AddNativeData(uint formatID, long dataLength, ClipboardNativeDataCallback writeDataCallback)
    {
        this.AddNativeData(
            formatID,
            checked((nint)dataLength),
            data => writeDataCallback(data.Ptr, data.Length)
        );
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
