using CommunityToolkit.HighPerformance;
using PaintDotNet.Diagnostics;
using PaintDotNet.IO;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// A <see cref="CommandBuffer{TEnum}"/> stores a stream of data comprised of a 'command', and extra data that
    /// can be processed later. This is mostly useful when drawing large numbers of small things, and it is important
    /// in those cases to reduce the amount of managed and native API calls you are using per-primitive. This class
    /// allows most of the usage cost to be amortized across a large collection of work.
    /// </summary>
    internal sealed class CommandBuffer<TCommand>
        : Disposable
        where TCommand : unmanaged, Enum
    {
        /// <summary>
        /// Holds the encoded commands; each is the command value, a uint byte count, then that many
        /// data bytes.
        /// </summary>
        private RentedArray<byte> buffer;
        /// <summary>
        /// End of valid data; bytes past it belong to the rented array but are not part of the
        /// stream.
        /// </summary>
        private int bufferOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBuffer{TEnum}"/> class.
        /// </summary>
        public CommandBuffer()
            : this(0)
        {
        }

        /// <summary>
        /// Start of the most recently added command, or -1 when there is none to amend.
        /// </summary>
        private int lastCommandOffset = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBuffer{TEnum}"/> class.
        /// </summary>
        /// <param name="capacity">The initial capacity, in bytes. <b>Not</b> the capacity in terms of commands.</param>
        public CommandBuffer(int capacity)
        {
            this.buffer = new(capacity, clear: true);
        }

        private CommandBuffer(RentedArray<byte> buffer, int lastCommandOffset)
        {
            this.buffer = buffer;
            // A loaded buffer is exactly full, so the write position starts at its end.
            this.bufferOffset = buffer.Length;
            this.lastCommandOffset = lastCommandOffset;
        }

        protected override void Dispose(bool disposing)
        {
            this.buffer.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets a value indicating whether or not this buffer has any commands in it.
        /// </summary>
        public bool HasCommands => this.bufferOffset > 0;

        /// <summary>
        /// Gets a value indicating whether <see cref="AppendToLastCommand{TData}(TCommand, ReadOnlySpan{TData})" /> and
        /// <see cref="ReplaceLastCommand{TData}(TCommand, ReadOnlySpan{TData})"/> can be called.
        /// </summary>
        public bool CanModifyLastCommand => this.HasCommands && this.lastCommandOffset >= 0;

        /// <summary>
        /// Gets the number of bytes in this buffer.
        /// </summary>
        public int BufferLength => this.bufferOffset;

        /// <summary>
        /// Gets a <see cref="ReadOnlySpan{T}"/> with the contents of this buffer.
        /// </summary>
        public ReadOnlySpan<byte> AsSpan()
        {
            return this.buffer.Span.Slice(0, this.bufferOffset);
        }

        /// <summary>
        /// Loads the contents of a stream and returns a new <see cref="CommandBuffer{TEnum}"/>.
        /// </summary>
        /// <param name="input">The <see cref="Stream"/> to load.</param>
        public static CommandBuffer<TCommand> Load(Stream input)
        {
            // The stream must start with the type cookie of this exact generic instantiation, so a
            // buffer saved for another command enum is rejected.
            if (input.TryReadValue<UInt128>() is not UInt128 cookie || cookie != typeof(CommandBuffer<TCommand>).GetTypeCookie())
            {
                throw new FormatException();
            }

            if (input.TryReadUInt32() is not uint bufferOffset)
            {
                throw new FormatException();
            }
            else if (bufferOffset > int.MaxValue)
            {
                throw new FormatException();
            }
            else if (input.CanSeek && bufferOffset > input.Length - input.Position)
            {
                throw new FormatException();
            }

            var buffer = new RentedArray<byte>((int)bufferOffset, zeroFill: true);
            input.ReadExactly(buffer.Span);


            // -1 means no command can be modified; anything else must lie inside the loaded bytes.
            if (input.TryReadInt32() is not int lastCommandOffset ||
                lastCommandOffset < -1 ||
                lastCommandOffset >= buffer.Length)
            {
                throw new FormatException();
            }

            CommandBuffer<TCommand> commandBuffer = new(buffer, lastCommandOffset);
            return commandBuffer;
        }

        /// <summary>
        /// Saves the contents of this <see cref="CommandBuffer{TEnum}"/> to the given <see cref="Stream"/>.
        /// </summary>
        public void Save(Stream output)
        {
            // Layout: 16-byte cookie, uint length, the bytes, then int last command offset. Load
            // reads the same order.
            output.WriteValue(typeof(CommandBuffer<TCommand>).GetTypeCookie());
            output.WriteUInt32((uint)this.bufferOffset);
            output.Write(this.AsSpan());
            output.WriteInt32(this.lastCommandOffset);
        }

        private void AddRawBytes(ReadOnlySpan<byte> bytes)
        {
            int newOffset = this.bufferOffset + bytes.Length;
            // Setting Length grows the rented array if needed before the copy writes past the old
            // end.
            this.buffer.Length = newOffset;
            bytes.CopyTo(new Span<byte>(this.buffer.Array).Slice(this.bufferOffset));
            this.bufferOffset = newOffset;
        }

        private void AddRawBytes<TData>(ReadOnlySpan<TData> bytes)
            where TData : unmanaged
        {
            AddRawBytes(bytes.AsBytes());
        }

        private unsafe void AddRawBytes<TData>(TData bytes)
            where TData : unmanaged
        {
            AddRawBytes(new ReadOnlySpan<TData>(&bytes, 1));
        }

        /// <summary>
        /// Adds a command with <paramref name="data"/>.
        /// </summary>
        public void AddCommand(TCommand command, ReadOnlySpan<byte> data)
        {
            // Checked so a length that cannot be stored as uint throws before anything is written.
            uint byteLength = checked((uint)data.Length);
            // Recorded before writing so the offset points at this command's header.
            this.lastCommandOffset = this.bufferOffset;
            AddRawBytes(command);
            AddRawBytes(byteLength);
            AddRawBytes(data);
        }

        /// <summary>
        /// Adds a command with <paramref name="data"/>.
        /// </summary>
        public void AddCommand<TData>(TCommand command, ReadOnlySpan<TData> data)
            where TData : unmanaged
        {
            AddCommand(command, data.AsBytes());
        }

        /// <summary>
        /// Adds a command with <paramref name="data"/>.
        /// </summary>
        public unsafe void AddCommand<TData>(TCommand command, TData data)
            where TData : unmanaged
        {
            AddCommand(command, new ReadOnlySpan<TData>(&data, 1));
        }

        /// <summary>
        /// Gets the length of the command at the specified offset.
        /// </summary>
        public unsafe int GetCommandLengthAt(int bufferOffset)
        {
            // A command header holds sizeof(TCommand) bytes, then a 4-byte count. With an
            // int-backed enum and 12 data bytes the length is 4 + 4 + 12 = 20.
            if (!this.HasCommands)
            {
                throw new InvalidOperationException();
            }
            else
            {
                ReadOnlySpan<byte> remainder = this.buffer.Span.Slice(bufferOffset);
                // The offset must be a command start, otherwise the count is read from data bytes.
                uint byteCount = remainder.Slice(sizeof(TCommand)).Cast<byte, uint>()[0];
                return sizeof(TCommand) + sizeof(uint) + checked((int)byteCount);
            }
        }

        /// <summary>
        /// Gets the command at the specified offset
        /// </summary>
        public TCommand GetCommandAt(int bufferOffset)
        {
            if (!this.HasCommands)
            {
                throw new InvalidOperationException();
            }
            else
            {
                ReadOnlySpan<byte> remainder = this.buffer.Span.Slice(bufferOffset);
                return remainder.Cast<byte, TCommand>()[0];
            }
        }

        /// <summary>
        /// Gets the command and associated extra data at the specified offset.
        /// </summary>
        public ReadOnlySpan<byte> GetCommandAt(int bufferOffset, out TCommand command)
        {
            if (!this.HasCommands)
            {
                throw new InvalidOperationException();
            }
            else
            {
                ReadOnlySpan<byte> unprocessedData = this.buffer.Span.Slice(bufferOffset);
                unprocessedData = unprocessedData.ReadAndAdvance(out command);
                unprocessedData = unprocessedData.ReadAndAdvance(out uint argsByteCount);
                return unprocessedData.Slice(0, checked((int)argsByteCount));
            }
        }

        /// <summary>
        /// Gets the command and associated extra data at the specified offset.
        /// </summary>
        public ReadOnlySpan<TData> GetCommandAt<TData>(int bufferOffset, out TCommand command)
            where TData : unmanaged
        {
            return GetCommandAt(bufferOffset, out command).Cast<byte, TData>();
        }

        /// <summary>
        /// Gets the last command that was added to this buffer.
        /// </summary>
        public TCommand GetLastCommand()
        {
            // With no last command the offset is -1 and the slice throws.
            return GetCommandAt(this.lastCommandOffset);
        }

        /// <summary>
        /// Gets the last command and associated data that was added to this buffer.
        /// </summary>
        public ReadOnlySpan<byte> GetLastCommand(out TCommand command)
        {
            return GetCommandAt(this.lastCommandOffset, out command);
        }

        /// <summary>
        /// Gets the last command and associated data that was added to this buffer.
        /// </summary>
        public ReadOnlySpan<TData> GetLastCommand<TData>(out TCommand command)
            where TData : unmanaged
        {
            return GetLastCommand(out command).Cast<byte, TData>();
        }

        /// <summary>
        /// Modifies the last command that was added to `newCommand`, and adds `extraData` to the command.
        /// This must be the same command type as the previous one.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void AppendToLastCommand(TCommand newCommand, ReadOnlySpan<byte> extraData)
        {
            if (!this.CanModifyLastCommand)
            {
                throw new InvalidOperationException();
            }

            // The view covers the last command plus its data, which always runs to the buffer's
            // end.
            Span<byte> lastCommandBytes =
                this.buffer.Span.Slice(this.lastCommandOffset, this.bufferOffset - this.lastCommandOffset);

            // The command value is overwritten in place; the count right after it is then enlarged
            // by the new data's length.
            Span<byte> remainder = lastCommandBytes.WriteAndAdvance(newCommand);
            ref uint argsByteCount = ref remainder.Cast<byte, uint>()[0];
            argsByteCount = checked(argsByteCount + (uint)extraData.Length);

            // Appending works because the last command's data ends at bufferOffset, so new bytes
            // extend it directly.
            AddRawBytes(extraData);
        }

        /// <summary>
        /// Modifies the last command that was added to `newCommand`, and adds `extraData` to the command.
        /// This must be the same command type as the previous one.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public void AppendToLastCommand<TData>(TCommand newCommand, ReadOnlySpan<TData> extraData)
            where TData : unmanaged
        {
            AppendToLastCommand(newCommand, extraData.AsBytes());
        }

        /// <summary>
        /// Replaces the last command that was added.
        /// </summary>
        public void ReplaceLastCommand(TCommand newCommand, ReadOnlySpan<byte> newData)
        {
            if (!this.CanModifyLastCommand)
            {
                throw new InvalidOperationException();
            }

            // Moving the write position back discards the old last command; AddCommand then writes
            // the new one there.
            this.bufferOffset = this.lastCommandOffset;
            AddCommand(newCommand, newData);
        }

        /// <summary>
        /// Replaces the last command that was added.
        /// </summary>
        public void ReplaceLastCommand<TData>(TCommand newCommand, ReadOnlySpan<TData> newData)
            where TData : unmanaged
        {
            ReplaceLastCommand(newCommand, newData.AsBytes());
        }

        /// <summary>
        /// Replaces the last command that was added.
        /// </summary>
        public unsafe void ReplaceLastCommand<TData>(TCommand newCommand, TData newData)
            where TData : unmanaged
        {
            ReplaceLastCommand(newCommand, new ReadOnlySpan<TData>(&newData, 1));
        }

        public Enumerator GetEnumerator() => new(this);

        public ref struct Enumerator
        {
            private readonly CommandBuffer<TCommand> commandBuffer;
            private int currentOffset;
            private int currentCommandLength;

            public Enumerator(CommandBuffer<TCommand> commandBuffer)
            {
                this.commandBuffer = commandBuffer;
                // Starting at -1 with length 1 makes the first MoveNext land on offset 0.
                this.currentOffset = -1;
                this.currentCommandLength = 1;
            }

            public bool MoveNext()
            {
                // Steps past the whole previous command, header included, to the next header.
                this.currentOffset += this.currentCommandLength;

                if (this.currentOffset >= this.commandBuffer.BufferLength)
                {
                    // Zeroed so further MoveNext calls stay at the end and keep returning false.
                    this.currentCommandLength = 0;
                    return false;
                }

                this.currentCommandLength = this.commandBuffer.GetCommandLengthAt(this.currentOffset);

                return true;
            }

            /// <summary>
            /// Only valid after MoveNext has returned true.
            /// </summary>
            public ReadOnlySpan<byte> GetCurrentCommand(out TCommand command)
            {
                return this.commandBuffer.GetCommandAt(this.currentOffset, out command);
            }

            public ReadOnlySpan<TData> GetCurrentCommand<TData>(out TCommand command)
                where TData : unmanaged
            {
                return this.commandBuffer.GetCommandAt<TData>(this.currentOffset, out command);
            }
        }
    }
}
