/*
 * Provides a seekable, growable in-memory stream whose bytes live in a moveable Windows global
 * memory block (HGLOBAL), so the finished data can be handed to APIs that take such a handle.
 * While a block is allocated it stays pinned through GlobalLock, and every read and write copies
 * through pBuffer. Growing and trimming unlock the block, reallocate it and lock it again, so
 * pBuffer can change address. One lock guards all state, and members re-enter it when they call
 * each other. DetachHGlobal is one-way: it shrinks the block to the written length and hands the
 * handle to a SafeGlobalMemoryHandle, after which writes fail.
 */
using System.Threading;
using System.Runtime.InteropServices;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.IO;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed unsafe class GlobalMemoryStream : Stream
{
    /// <summary>
    /// Current offset. It may lie past length after Seek or the Position setter, and the next Write
    /// zero-fills the gap.
    /// </summary>
    private long position;
    /// <summary>
    /// Bytes written or set so far. It is kept at or below capacity.
    /// </summary>
    private long length;
    /// <summary>
    /// Bytes allocated in hGlobal. It is zero whenever no block is held.
    /// </summary>
    private long capacity;
    /// <summary>
    /// Set once by DetachHGlobal and never cleared.
    /// </summary>
    private bool isDetached;
    /// <summary>
    /// Guards every field. Methods here call each other while holding it, so the same thread enters
    /// it more than once.
    /// </summary>
    private readonly Lock sync = new Lock();

    /// <summary>
    /// NULL until the first growth, and NULL again after Free or DetachHGlobal.
    /// </summary>
    private HGLOBAL hGlobal = HGLOBAL.NULL;
    /// <summary>
    /// Non-null only while hGlobal is locked. It is fetched again after each reallocation because a
    /// moveable block can change address.
    /// </summary>
    private byte* pBuffer = null;

    public GlobalMemoryStream()
        : base()
    {
    }

    /// <summary>
    /// Allocates at once through the growth rule, so an initialCapacity of 10 still reserves 256
    /// bytes. Zero allocates nothing.
    /// </summary>
    public GlobalMemoryStream(long initialCapacity)
        : base()
    {
        if (initialCapacity < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(initialCapacity));
        }

        using (sync.EnterScope())
        {
            if (initialCapacity > 0)
            {
                EnsureCapacityWhileLocked(initialCapacity);
            }
        }
    }

    /// <summary>
    /// Unlocks before freeing because Free refuses a locked block. After DetachHGlobal, hGlobal is
    /// NULL, so the detached handle is left alone.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        using (sync.EnterScope())
        {
            if (IsAllocated)
            {
                if (IsLocked)
                {
                    Unlock();
                }

                Free();
            }

            base.Dispose(disposing);
        }
    }

    public override bool CanRead => true;
    public override bool CanSeek => true;

    /// <summary>
    /// False only after DetachHGlobal. Reading and seeking stay available then, over a length of
    /// zero.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            using (sync.EnterScope())
            {
                return !isDetached;
            }
        }
    }

    public override long Length
    {
        get
        {
            using (sync.EnterScope())
            {
                return length;
            }
        }
    }

    public override long Position
    {
        get
        {
            using (sync.EnterScope())
            {
                return position;
            }
        }

        // Any non-negative value is accepted, including one beyond Length. Reads there return
        // nothing, and writes there zero-fill the gap.
        set
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            using (sync.EnterScope())
            {
                position = value;
            }
        }
    }

    private bool IsAllocated
    {
        get
        {
            using (sync.EnterScope())
            {
                return hGlobal != HGLOBAL.NULL;
            }
        }
    }

    private void VerifyIsAllocated()
    {
        if (!IsAllocated)
        {
            throw new WrongStateException("Not allocated");
        }
    }

    private bool IsDetached
    {
        get
        {
            using (sync.EnterScope())
            {
                return isDetached;
            }
        }
    }

    private void VerifyIsNotDetached()
    {
        if (IsDetached)
        {
            throw new InvalidOperationException("The HGLOBAL has already been detached.");
        }
    }

    private bool IsLocked
    {
        get
        {
            using (sync.EnterScope())
            {
                return pBuffer != null;
            }
        }
    }

    private void VerifyIsLocked()
    {
        if (!IsLocked)
        {
            throw new WrongStateException("Not locked");
        }
    }

    private void VerifyIsNotLocked()
    {
        if (IsLocked)
        {
            throw new WrongStateException("Already locked");
        }
    }

    /// <summary>
    /// Pins the moveable block and stores its current address. Each Lock must be matched by Unlock
    /// before the block is reallocated or freed.
    /// </summary>
    private void Lock()
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();
            VerifyIsAllocated();
            VerifyIsNotLocked();

            byte* pBuffer = (byte*)Windows.GlobalLock(hGlobal);

            if (pBuffer == null)
            {
                int err = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("GlobalLock returned NULL", err);
            }

            this.pBuffer = pBuffer;
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The return value of GlobalUnlock is ignored. Afterwards pBuffer is null and IsLocked reports
    /// false.
    /// </summary>
    private void Unlock()
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();
            VerifyIsAllocated();
            VerifyIsLocked();

            if (pBuffer != null)
            {
                _ = Windows.GlobalUnlock(hGlobal);
                pBuffer = null;
            }

            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Does nothing when no block is held. Otherwise the block must already be unlocked.
    /// </summary>
    private void Free()
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            if (!IsAllocated)
            {
                return;
            }

            VerifyIsNotLocked();

            Windows.GlobalFree(hGlobal);
            hGlobal = HGLOBAL.NULL;
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Passes the callback a pointer and length covering exactly the written bytes, while sync is
    /// held so no other thread can grow or move the block meanwhile. The pointer is only meaningful
    /// during the callback, because a later growth can move the block. An empty stream passes
    /// ExtentPtr&lt;byte&gt;.Empty without touching the handle.
    /// </summary>
    public void WriteIndirect(Action<ExtentPtr<byte>> callback)
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            if (length == 0)
            {
                callback(ExtentPtr<byte>.Empty);
            }
            else
            {
                VerifyIsAllocated();
                VerifyIsLocked();

                callback(new ExtentPtr<byte>(pBuffer, checked((nint)length)));
                GC.KeepAlive(this);
            }
        }
    }

    /// <summary>
    /// Gets the underlying <see cref="HGLOBAL"/> WITHOUT taking over ownership.
    /// DO NOT call <c>GlobalFree</c> on this handle!
    /// DO NOT call <c>Dispose</c> on this object until you are finished with the handle.
    /// </summary>
    public HGLOBAL DangerousGetHGlobal()
    {
        // The value is NULL before anything is allocated, and it is replaced whenever growth or
        // trimming reallocates the block.
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            return hGlobal;
        }
    }

    /// <summary>
    /// Trims the block to length, unlocks it, moves the handle into a new SafeGlobalMemoryHandle,
    /// then resets the stream to an empty, detached state. Returns null when nothing was allocated,
    /// or when length is zero so trimming freed the block. Requires the block to be locked, which
    /// it is whenever allocated.
    /// </summary>
    public SafeGlobalMemoryHandle? DetachHGlobal()
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            if (!IsAllocated)
            {
                isDetached = true;
                return null;
            }

            VerifyIsLocked();

            TrimExcess();

            if (!IsAllocated)
            {
                isDetached = true;
                return null;
            }

            // The block is unlocked before it is given away, so the new owner receives it with no
            // outstanding lock.
            Unlock();

            SafeGlobalMemoryHandle result = new(true);

            // The fields are cleared as the handle is handed over, so a later Dispose on this
            // stream finds nothing to unlock or free.
            HGLOBAL tempHGlobal = hGlobal;
            hGlobal = HGLOBAL.NULL;
            pBuffer = null;
            result.TakeHandle(ref tempHGlobal);

            isDetached = true;
            capacity = 0;
            length = 0;
            position = 0;

            GC.KeepAlive(this);
            return result;
        }
    }

    /// <summary>
    /// Shrinks the block to exactly length bytes and leaves it locked again; for example, capacity
    /// 512 with length 300 becomes a 300-byte block. An empty stream instead frees the block and
    /// stays unallocated.
    /// </summary>
    public void TrimExcess()
    {
        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            if (!IsAllocated)
            {
                return;
            }

            VerifyIsLocked();

            // GlobalReAlloc and GlobalFree work on the unlocked block here. That is why the lock
            // is dropped first and taken again at the end.
            Unlock();

            if (hGlobal != HGLOBAL.NULL)
            {
                if (length == 0)
                {
                    // After Free the handle is NULL, so the stream owns no memory and there is
                    // nothing left to lock.
                    Free();
                    capacity = 0;
                    return;
                }
                else if (capacity != length)
                {
                    // A smaller size with flags of zero shrinks the block, and the returned handle
                    // replaces the old one.
                    HGLOBAL newHGlobal = Windows.GlobalReAlloc(hGlobal, (nuint)length, 0);

                    if (newHGlobal != HGLOBAL.NULL)
                    {
                        hGlobal = newHGlobal;
                        capacity = length;
                    }
                    else
                    {
                        int err = Marshal.GetLastWin32Error();
                        WindowsUtil.ThrowWin32Error("GlobalReAlloc() returned NULL", err);
                    }
                }
            }

            Lock();

            GC.KeepAlive(this);
        }
    }

    public override void Flush()
    {
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return Read(buffer.AsSpan(offset, count));
    }

    /// <summary>
    /// Copies min(buffer.Length, length - position) bytes from the locked block. For example,
    /// length 10, position 7 and an 8-byte buffer copy 3 bytes and move position to 10. A position
    /// at or past length returns 0.
    /// </summary>
    public override int Read(Span<byte> buffer)
    {
        using var l = sync.EnterScope();

        long remainingLength = this.length - this.position;

        if (remainingLength <= 0 || buffer.Length == 0)
        {
            return 0;
        }

        // The cast cannot overflow because the minimum is at most buffer.Length.
        int readLength = (int)Math.Min(buffer.Length, remainingLength);
        new ReadOnlySpan<byte>(this.pBuffer + this.position, readLength).CopyTo(buffer);
        this.position += readLength;

        GC.KeepAlive(this);
        return readLength;
    }

    /// <summary>
    /// Returns -1 at or past the end. Otherwise it returns the byte as 0 to 255 and advances by
    /// one.
    /// </summary>
    public override int ReadByte()
    {
        using (sync.EnterScope())
        {
            if (this.position >= this.length)
            {
                return -1;
            }

            byte b = *(this.pBuffer + this.position);
            ++this.position;

            GC.KeepAlive(this);
            return b;
        }
    }

    /// <summary>
    /// Positions past the end are allowed, and only a result below zero is rejected. For example,
    /// Seek(-5, SeekOrigin.End) on a 3-byte stream throws IOException.
    /// </summary>
    public override long Seek(long offset, SeekOrigin origin)
    {
        using (sync.EnterScope())
        {
            long newPosition;

            switch (origin)
            {
                case SeekOrigin.Begin:
                    newPosition = offset;
                    break;

                case SeekOrigin.Current:
                    newPosition = position + offset;
                    break;

                case SeekOrigin.End:
                    newPosition = length + offset;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(origin, nameof(origin));
            }

            if (newPosition < 0)
            {
                throw new IOException("Seek position is before the beginning of the stream.");
            }

            this.position = newPosition;

            GC.KeepAlive(this);
            return this.position;
        }
    }

    /// <summary>
    /// Growing reserves capacity through the growth rule and zeroes the newly exposed bytes.
    /// Shrinking keeps capacity and leaves the old bytes in place. Position is pulled back into
    /// range, so length 100, position 80 and SetLength(50) leave position at 50.
    /// </summary>
    public override void SetLength(long value)
    {
        using (sync.EnterScope())
        {
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            VerifyIsNotDetached();

            if (value > capacity)
            {
                EnsureCapacityWhileLocked(value);
            }

            if (value > length && this.pBuffer != null)
            {
                NativeMemory.Clear(this.pBuffer + this.length, (nuint)(value - this.length));
            }

            this.length = value;
            this.position = long.Clamp(this.position, 0, this.length);

            GC.KeepAlive(this);
        }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        Write(buffer.AsSpan(offset, count));
    }

    /// <summary>
    /// Grows to at least position + count before copying, then extends length if the write ended
    /// past it. Throws NotSupportedException once detached, and OverflowException if the end offset
    /// passes long.MaxValue.
    /// </summary>
    public override void Write(ReadOnlySpan<byte> buffer)
    {
        using (sync.EnterScope())
        {
            if (this.isDetached)
            {
                throw new NotSupportedException();
            }

            if (buffer.Length == 0)
            {
                return;
            }

            long endPosition = checked(this.position + buffer.Length);

            if (endPosition > capacity)
            {
                EnsureCapacityWhileLocked(endPosition);
            }

            // Writes at a position past the old length leave a gap, which is zeroed here so that
            // stale data left by an earlier shrink is never exposed.
            if (this.position > this.length)
            {
                NativeMemory.Clear(this.pBuffer + this.length, (nuint)(this.position - this.length));
            }

            buffer.CopyTo(new Span<byte>(this.pBuffer + this.position, buffer.Length));
            this.position = endPosition;

            if (this.position > this.length)
            {
                this.length = this.position;
            }

            GC.KeepAlive(this);
        }
    }

    public override void WriteByte(byte value)
    {
        // Wraps the single byte in a one-element span over the parameter, so it takes the same
        // path as span writes.
        Write(new ReadOnlySpan<byte>(in value));
    }

    /// <summary>
    /// New capacity is max(needed, 2 × capacity, 256). From 0, needing 10 gives 256; from 256,
    /// needing 300 gives 512; from 512, needing 5000 gives 5000. Returns at once when capacity
    /// already suffices.
    /// </summary>
    private void EnsureCapacityWhileLocked(long neededCapacity)
    {
        if (neededCapacity <= capacity)
        {
            return;
        }

        using (sync.EnterScope())
        {
            VerifyIsNotDetached();

            // Growth strategy is a combination of additive and multiplicative:
            // 1. At least needed capacity
            // 2. At least 2x existing capacity (exponential growth)
            // 3. Minimum 256 bytes
            long newCapacity = Math.Max(neededCapacity, Math.Max(capacity * 2, 256));

            // Reallocation works on the unlocked block, so any current lock is dropped here and
            // taken again afterwards.
            if (IsLocked)
            {
                Unlock();
            }

            // Remember whether memory was already allocated
            HGLOBAL oldHGlobal = hGlobal;

            if (hGlobal == HGLOBAL.NULL)
            {
                // GMEM_ZEROINIT zeroes a fresh block, which is why only the reallocation path
                // needs the explicit clear below.
                hGlobal = Windows.GlobalAlloc(Windows.GMEM_MOVEABLE | Windows.GMEM_ZEROINIT, (nuint)newCapacity);

                if (hGlobal == HGLOBAL.NULL)
                {
                    int err = Marshal.GetLastSystemError();
                    WindowsUtil.ThrowWin32Error("GlobalAlloc returned NULL", err);
                }
            }
            else
            {
                HGLOBAL newHGlobal = Windows.GlobalReAlloc(hGlobal, (nuint)newCapacity, 0);

                // On failure the old block is still valid, so it is locked again before throwing
                // to keep pBuffer pointing at the unchanged data.
                if (newHGlobal == HGLOBAL.NULL)
                {
                    int err = Marshal.GetLastSystemError();
                    Lock();
                    WindowsUtil.ThrowWin32Error("GlobalReAlloc returned NULL", err);
                }

                hGlobal = newHGlobal;
            }

            Lock();

            // Clear entire new region only if GlobalReAlloc allocated new memory
            if (oldHGlobal != HGLOBAL.NULL)
            {
                // The cleared range runs from the old capacity to the new one; growing from 256 to
                // 512 zeroes bytes 256 through 511.
                NativeMemory.Clear(pBuffer + capacity, (nuint)(newCapacity - capacity));
            }

            capacity = newCapacity;

            GC.KeepAlive(this);
        }
    }
}
