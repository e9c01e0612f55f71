/*
 * Adapts a native COM IStream to System.IO.Stream. The instance holds an IComObjectRef, and every
 * operation takes a temporary ComPtr from it through GetRef, calls one IStream method inside an
 * ExceptionTunnel, and releases the ComPtr in a finally block. Failed HRESULTs become exceptions
 * through ThrowOnError, except in the capability probes, where a failure simply means "can't" or
 * "assume allowed". Dispose frees the reference and sets it to null, after which the Stream
 * property throws ObjectDisposedException and the Can* properties report false.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel
{
    internal sealed unsafe class ComStream
        : Stream,
        IComObject<IStream>,
        IIsDisposed
    {
        /// <summary>
        /// Null means disposed; IsDisposed and the Can* properties test this directly instead of
        /// throwing.
        /// </summary>
        private IComObjectRef<IStream>? stream;

        public ComStream(IStream* pStream)
        {
            Validate.IsNotNull(pStream);
            this.stream = new ComObjectRef<IStream>(pStream);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes a separate reference created from the one passed in, which this instance frees in
        /// Dispose.
        /// </summary>
        public ComStream(IComObjectRef<IStream> stream)
        {
            this.stream = stream.CreateRefT();
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.stream, disposing);
            base.Dispose(disposing);
        }

        public bool IsDisposed => this.stream is null;

        /// <summary>
        /// Every native call goes through this property, so any operation after Dispose throws
        /// ObjectDisposedException.
        /// </summary>
        private IComObjectRef<IStream> Stream =>
            this.stream ?? throw new ObjectDisposedException(GetType().FullName);

        public IComObjectRef<IStream> GetComObjectRef() => Stream.CreateRefT();

        int IComObject.QueryInterface(in Guid iid, void** ppvObject) =>
            Stream.QueryInterface(in iid, ppvObject);

        int IComObject<IStream>.AddRef(IStream** ppObject) =>
            Stream.AddRef(ppObject);

        public override bool CanRead => this.stream is not null && GetAccess().read;

        public override bool CanSeek => this.stream is not null && GetCanSeek();

        public override bool CanWrite => this.stream is not null && GetAccess().write;

        /// <summary>
        /// Derives read and write capability from the access bits IStream reports through Stat.
        /// </summary>
        private (bool read, bool write) GetAccess()
        {
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                // STATFLAG_NONAME asks Stat to leave the name out, so no name string has to be
                // freed afterwards.
                var sessionStat = new STATSTG();

                using (var e = new ExceptionTunnel())
                {
                    HRESULT hr = stream.Get()->Stat(&sessionStat, (uint)STATFLAG.STATFLAG_NONAME);

                    // A failed Stat is tolerated here, so any tunneled exception is discarded
                    // instead of surfacing later.
                    e.Clear();

                    if (hr.FAILED)
                    {
                        // If we can't stat the stream then assume it's OK to read & write from
                        return (true, true);
                    }
                }

                // The low two bits hold the access mode: STGM_READ is 0, STGM_WRITE is 1 and
                // STGM_READWRITE is 2; for example, grfMode 0x12 masks to 2, so both flags are
                // true.
                uint accessMode = sessionStat.grfMode & 3u;
                bool rd = accessMode != STGM.STGM_WRITE;
                bool wr = accessMode != STGM.STGM_READ;

                return (rd, wr);
            }
            finally
            {
                stream.Dispose();
            }
        }

        private bool GetCanSeek()
        {
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                // Seeks by zero from the current position, which leaves the position unchanged,
                // and treats success as meaning the stream can seek.
                LARGE_INTEGER seekOrigin = default;
                ULARGE_INTEGER newSeekOrigin = default;

                using (ExceptionTunnel e = new())
                {
                    HRESULT hr = stream.Get()->Seek(seekOrigin, (uint)STREAM_SEEK.STREAM_SEEK_CUR, &newSeekOrigin);
                    e.Clear();

                    return hr.SUCCEEDED;
                }
            }
            finally
            {
                stream.Dispose();
            }
        }

        public override long Length
        {
            get
            {
                ComPtr<IStream> stream = default;
                try
                {
                    ComObjectExtensions.GetRef(Stream, &stream);

                    var sessionStat = new STATSTG();

                    using (var e = new ExceptionTunnel())
                    {
                        HRESULT hr = stream.Get()->Stat(&sessionStat, (uint)STATFLAG.STATFLAG_NONAME);
                        e.ThrowOnError(hr);
                        GC.KeepAlive(this);

                        // The size is unsigned, so the checked cast throws OverflowException above
                        // long.MaxValue instead of going negative.
                        return checked((long)sessionStat.cbSize.QuadPart);
                    }
                }
                finally
                {
                    stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Both accessors go through Seek, so they need a seekable stream and throw its errors.
        /// </summary>
        public override long Position
        {
            get
            {
                return Seek(0, SeekOrigin.Current);
            }

            set
            {
                Seek(value, SeekOrigin.Begin);
            }
        }

        public override void Flush()
        {
            // Checked up front so a disposed stream throws ObjectDisposedException before any
            // native call.
            this.VerifyNotDisposed();
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                using var e = new ExceptionTunnel();
                // E_NOTIMPL and STG_E_INVALIDFUNCTION return quietly; any other failing HRESULT is
                // thrown.
                HRESULT hr = stream.Get()->Commit((uint)STGC.STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE);

                // E_NOTIMPL and STG_E_INVALIDFUNCTION are not errors here
                if (hr == E.E_NOTIMPL || hr == (HRESULT)unchecked((int)0x80030001))
                {
                    return;
                }

                e.ThrowOnError(hr);
            }
            finally
            {
                stream.Dispose();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            System.IO.Stream.ValidateBufferArguments(buffer, offset, count);
            Span<byte> span = buffer.AsSpan(offset, count);
            return Read(span);
        }

        public override int Read(Span<byte> buffer)
        {
            // An empty span makes no native call but still throws if the stream has been disposed.
            if (buffer.IsEmpty)
            {
                this.VerifyNotDisposed();
                return 0;
            }

            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                uint bytesRead = 0;
                // The span is pinned only for the duration of the native Read call.
                fixed (byte* pBuffer = &buffer.GetPinnableReference())
                using (var e = new ExceptionTunnel())
                {
                    HRESULT hr = stream.Get()->Read(pBuffer, (uint)buffer.Length, &bytesRead);
                    e.ThrowOnError(hr);
                }

                // Clamps the reported count so the result never exceeds the span length.
                bytesRead = Math.Min(bytesRead, unchecked((uint)buffer.Length));
                GC.KeepAlive(this);
                return unchecked((int)bytesRead);
            }
            finally
            {
                stream.Dispose();
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            System.IO.Stream.ValidateBufferArguments(buffer, offset, count);
            Write(buffer.AsSpan(offset, count));
        }

        /// <summary>
        /// An empty span skips the loop, but GetRef still goes through Stream, so a disposed
        /// instance throws.
        /// </summary>
        public override void Write(ReadOnlySpan<byte> buffer)
        {
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                // IStream.Write may accept fewer bytes than asked, so the loop keeps writing the
                // remainder; for example, 10 bytes with 6 accepted leaves 4 for the next pass.
                while (buffer.Length > 0)
                {
                    uint bytesWritten = 0;
                    fixed (byte* pBuffer = &buffer.GetPinnableReference())
                    {
                        using var e = new ExceptionTunnel();
                        HRESULT hr = stream.Get()->Write(pBuffer, (uint)buffer.Length, &bytesWritten);
                        e.ThrowOnError(hr);
                    }

                    // Zero bytes accepted would otherwise repeat the same call forever, so it is
                    // raised as an IOException.
                    if (bytesWritten == 0)
                    {
                        throw new IOException("The stream did not accept any bytes");
                    }

                    buffer = buffer.Slice(checked((int)bytesWritten));
                }

                GC.KeepAlive(this);
            }
            finally
            {
                stream.Dispose();
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                // Maps each SeekOrigin to the matching IStream origin; any other value throws.
                STREAM_SEEK dwOrigin = origin switch
                {
                    SeekOrigin.Begin => STREAM_SEEK.STREAM_SEEK_SET,
                    SeekOrigin.Current => STREAM_SEEK.STREAM_SEEK_CUR,
                    SeekOrigin.End => STREAM_SEEK.STREAM_SEEK_END,
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(origin)
                };

                LARGE_INTEGER seekOrigin = default;
                seekOrigin.QuadPart = offset;
                ULARGE_INTEGER newSeekOrigin = default;

                using (var e = new ExceptionTunnel())
                {
                    HRESULT hr = stream.Get()->Seek(seekOrigin, (uint)dwOrigin, &newSeekOrigin);
                    e.ThrowOnError(hr);
                    GC.KeepAlive(this);
                    // Returns the new absolute position, and the checked cast throws if it exceeds
                    // long.MaxValue.
                    return checked((long)newSeekOrigin.QuadPart);
                }
            }
            finally
            {
                stream.Dispose();
            }
        }

        public override void SetLength(long value)
        {
            // Negative lengths are rejected here because the cast to ulong below would turn -1
            // into a huge size.
            ArgumentOutOfRangeException.ThrowIfNegative(value);
            ComPtr<IStream> stream = default;
            try
            {
                ComObjectExtensions.GetRef(Stream, &stream);

                ULARGE_INTEGER newSize = default;
                newSize.QuadPart = (ulong)value;

                using (var e = new ExceptionTunnel())
                {
                    HRESULT hr = stream.Get()->SetSize(newSize);
                    e.ThrowOnError(hr);
                    GC.KeepAlive(this);
                }
            }
            finally
            {
                stream.Dispose();
            }
        }
    }
}
