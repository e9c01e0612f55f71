using System;
using System.IO;
using System.Runtime.InteropServices;

using IStream = System.Runtime.InteropServices.ComTypes.IStream;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace PaintDotNet.SystemLayer;

/// <summary>
/// A read-only, seekable Stream over a COM IStream (as the shell hands a thumbnail provider). The
/// COM stream is neither owned nor released here: whoever made the wrapper releases it. Writing
/// and changing the length throw NotSupportedException.
/// </summary>
internal sealed unsafe class ReadOnlyComStreamWrapper
    : Stream
{
    private const int STREAM_SEEK_SET = 0;
    private const int STREAM_SEEK_CUR = 1;
    private const int STREAM_SEEK_END = 2;
    private const int STATFLAG_NONAME = 1;

    private IStream? comStream;

    public ReadOnlyComStreamWrapper(IStream comStream)
    {
        ArgumentNullException.ThrowIfNull(comStream);
        this.comStream = comStream;
    }

    private IStream ComStream
    {
        get
        {
            ObjectDisposedException.ThrowIf(this.comStream is null, this);
            return this.comStream;
        }
    }

    public override bool CanRead => this.comStream is not null;

    public override bool CanSeek => this.comStream is not null;

    public override bool CanWrite => false;

    public override long Length
    {
        get
        {
            ComStream.Stat(out STATSTG statstg, STATFLAG_NONAME);
            return statstg.cbSize;
        }
    }

    public override long Position
    {
        get => Seek(0, SeekOrigin.Current);
        set => Seek(value, SeekOrigin.Begin);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        ValidateBufferArguments(buffer, offset, count);

        if (count == 0)
        {
            return 0;
        }

        // IStream.Read fills the array from its start, so an offset read goes through a
        // temporary buffer.
        byte[] target = offset == 0 ? buffer : new byte[count];
        int bytesRead = 0;
        ComStream.Read(target, count, (nint)(&bytesRead));

        if (offset != 0)
        {
            Buffer.BlockCopy(target, 0, buffer, offset, bytesRead);
        }

        return bytesRead;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        int dwOrigin = origin switch
        {
            SeekOrigin.Begin => STREAM_SEEK_SET,
            SeekOrigin.Current => STREAM_SEEK_CUR,
            SeekOrigin.End => STREAM_SEEK_END,
            _ => throw new ArgumentOutOfRangeException(nameof(origin))
        };

        long newPosition = 0;
        ComStream.Seek(offset, dwOrigin, (nint)(&newPosition));
        return newPosition;
    }

    public override void Flush()
    {
        // Nothing is ever written, so there is nothing to flush.
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }

    protected override void Dispose(bool disposing)
    {
        this.comStream = null;
        base.Dispose(disposing);
    }
}
