/*
 * Gives several readers and writers independent cursors over one FileStream. Each view keeps its
 * own position and enters the supplied lock for every operation. On each read or write it moves
 * the FileStream to that position, performs the single call, then advances its own position. When
 * views share a FileStream and Lock, they never disturb each other's offsets.
 */
using System;
using System.IO;
using System.Threading;

namespace PaintDotNet.IO;

// FileStream requires synchronized access for operations performed in succession
// and because its Position is shared by all branches. Instead, back each branch
// with its own view of the filesystem handle so that the shared position is only
// used immediately around each single read/write call.
internal sealed class SharedFileStreamView
    : Stream
{
    private readonly FileStream stream;
    private readonly Lock sync;
    private readonly FileAccess access;
    /// <summary>
    /// Offset of this view alone; the FileStream's own Position is aligned to it only inside the
    /// lock.
    /// </summary>
    private long position;

    public SharedFileStreamView(
        FileStream stream,
        Lock sync,
        FileAccess access)
    {
        this.stream = stream;
        this.sync = sync;
        this.access = access;
    }

    public override bool CanRead
        => (this.access & FileAccess.Read) != 0;

    public override bool CanWrite
        => (this.access & FileAccess.Write) != 0;

    public override bool CanSeek
        => true;

    public override long Position
    {
        get
        {
            using var _ = this.sync.EnterScope();
            return this.position;
        }
        set
        {
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            using var _ = this.sync.EnterScope();
            this.position = value;
        }
    }

    public override long Length
    {
        get
        {
            using var _ = this.sync.EnterScope();
            return this.stream.Length;
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
        => this.Read(buffer.AsSpan(offset, count));

    public override int Read(Span<byte> buffer)
    {
        if (!this.CanRead)
        {
            throw new NotSupportedException();
        }

        using var _ = this.sync.EnterScope();
        // Another view may have moved the shared FileStream since this view's last call, so
        // realign it; the set is skipped when it already matches.
        if (this.stream.Position != this.position)
        {
            this.stream.Position = this.position;
        }

        int read = this.stream.Read(buffer);
        // Advance by the bytes actually read, which can be fewer than requested: at position 90 of
        // a 100-byte file, a 16-byte read returns 10 and position becomes 100.
        this.position += read;
        return read;
    }

    public override void Write(byte[] buffer, int offset, int count)
        => this.Write(buffer.AsSpan(offset, count));

    public override void Write(ReadOnlySpan<byte> buffer)
    {
        if (!this.CanWrite)
        {
            throw new NotSupportedException();
        }

        using var _ = this.sync.EnterScope();
        if (this.stream.Position != this.position)
        {
            this.stream.Position = this.position;
        }

        this.stream.Write(buffer);
        this.position += buffer.Length;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        using var _ = this.sync.EnterScope();
        // Only this view's position changes here; End uses the current shared length, so length
        // 100 with offset -10 gives 90.
        long seekPos = origin switch
        {
            SeekOrigin.Begin => offset,
            SeekOrigin.Current => this.position + offset,
            SeekOrigin.End => this.stream.Length + offset,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(origin, nameof(origin))
        };

        // Seeking past the end is accepted; only a negative result is rejected.
        if (seekPos < 0)
        {
            throw new IOException("An attempt was made to seek before the beginning of the stream.");
        }

        this.position = seekPos;
        return this.position;
    }

    public override void Flush()
    {
        using var _ = this.sync.EnterScope();
        this.stream.Flush();
    }

    public override void SetLength(long value)
    {
        if (!this.CanWrite)
        {
            throw new NotSupportedException();
        }

        using var _ = this.sync.EnterScope();
        this.stream.SetLength(value);
        // Truncating below this view's position pulls it back, so position 50 after SetLength(20)
        // becomes 20; other views keep their positions.
        if (this.position > value)
        {
            this.position = value;
        }
    }
}
