/*
 * Records trace events to a file without making callers wait on disk writes. WriteEvent only
 * enqueues, and a background thread started by the constructor wakes about every 250 ms, drains
 * the queue into a bracket-opened, comma-separated list, then writes and flushes it. Dispose
 * signals that thread, waits for its last drain, then writes the closing bracket and releases the
 * writer and the file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace PaintDotNet.Diagnostics
{
    internal sealed class SystraceWriter 
        : Disposable
    {
        private readonly string traceFilePath;
        private FileStream? stream;
        private TextWriter? textWriter;
        private Thread? writerThread;
        private ManualResetEvent? writerThreadQuitSignal;

        /// <summary>
        /// Shared by callers of WriteEvent and the writer thread; the concurrent queue lets any
        /// thread enqueue while the writer dequeues.
        /// </summary>
        private ConcurrentQueue<ValueTuple<SystraceEvent, long, SystraceEventType>> eventQueue = new();

        public SystraceWriter(string traceFilePath)
        {
            this.traceFilePath = Validate.IsNotNullOrWhiteSpace(traceFilePath, nameof(traceFilePath));

            this.stream = new(this.traceFilePath, FileMode.Create, FileAccess.ReadWrite);
            // leaveOpen is true, so disposing the writer does not close the stream; Dispose
            // releases each one itself.
            this.textWriter = new StreamWriter(this.stream, Encoding.UTF8, 4096, true);

            this.writerThreadQuitSignal = new(false);
            this.writerThread = new(this.WriterThread)
            {
                IsBackground = true
            };
            this.writerThread.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The Join has to finish before the closing bracket is written: the writer thread
                // also uses textWriter, and its last batch must be in place before the list ends.
                this.writerThreadQuitSignal!.Set();
                this.writerThread!.Join();

                if (this.textWriter is not null)
                {
                    this.textWriter.WriteLine();
                    this.textWriter.WriteLine("]");
                    this.textWriter.Flush();
                }

                DisposableUtil.Free(ref this.textWriter);
                DisposableUtil.Free(ref this.stream);
            }

            base.Dispose(disposing);
        }

        public void WriteEvent(SystraceEvent durationEvent, long timestampUs, SystraceEventType eventType)
        {
            this.eventQueue.Enqueue((durationEvent, timestampUs, eventType));
        }

        private void WriterThread()
        {
            StringBuilder sb = new();
            bool isFirst = true;

            while (true)
            {
                // Waits at most 250 ms. A true result means Dispose has signalled, but the queue
                // is still drained once more below before the loop exits.
                bool mustQuit = this.writerThreadQuitSignal!.WaitOne(250);
                sb.Clear();
                while (this.eventQueue.TryDequeue(out var tuple))
                {
                    // The first event opens the list; each later event is preceded by a comma, a
                    // newline and an indent.
                    if (isFirst)
                    {
                        sb.AppendLine("[ ");
                        isFirst = false;
                    }
                    else
                    {
                        sb.AppendLine(",");
                        sb.Append("  ");
                    }

                    var ev = tuple.Item1;
                    var eventType = tuple.Item3;
                    // The tuple holds the timestamp second and the type third, while AppendTo
                    // takes them in the opposite order.
                    var timestampUs = tuple.Item2;
                    ev.AppendTo(sb, eventType, timestampUs);
                }

                if (sb.Length > 0)
                {
                    var str = sb.ToString();
                    this.textWriter!.Write(str);
                }

                if (mustQuit)
                {
                    break;
                }
                else
                {
                    // Flushing each batch keeps the file current while running; after the final
                    // batch, Dispose does the flush instead.
                    this.textWriter!.Flush();
                }
            }
        }
    }
}
