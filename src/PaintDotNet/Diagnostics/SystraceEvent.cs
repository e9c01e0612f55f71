using System;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// A duration event of the trace that SystraceWriter writes: its name and category, and the
    /// process and thread it belongs to, captured when the event is made. The same event is written
    /// twice, once when it begins and once when it ends, each time with its own timestamp.
    /// </summary>
    internal sealed class SystraceEvent
    {
        private static readonly int currentProcessID = Environment.ProcessId;

        private readonly string name;
        private readonly string? category;
        private readonly int processID;
        private readonly int threadID;

        public SystraceEvent(string name, string? category = null)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
            this.category = category;
            this.processID = currentProcessID;
            this.threadID = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// Appends the event as one JSON object of the trace event format:
        /// { "name": ..., "cat": ..., "ph": "B" or "E", "ts": microseconds, "pid": ..., "tid": ... }.
        /// </summary>
        public void AppendTo(StringBuilder sb, SystraceEventType eventType, long timestampUs)
        {
            sb.Append("{ \"name\": \"");
            sb.Append(JsonEncodedText.Encode(this.name).ToString());
            sb.Append('"');

            if (this.category is not null)
            {
                sb.Append(", \"cat\": \"");
                sb.Append(JsonEncodedText.Encode(this.category).ToString());
                sb.Append('"');
            }

            sb.Append(", \"ph\": \"");
            sb.Append((char)eventType);
            sb.Append("\", \"ts\": ");
            sb.Append(timestampUs.ToString(CultureInfo.InvariantCulture));
            sb.Append(", \"pid\": ");
            sb.Append(this.processID.ToString(CultureInfo.InvariantCulture));
            sb.Append(", \"tid\": ");
            sb.Append(this.threadID.ToString(CultureInfo.InvariantCulture));
            sb.Append(" }");
        }
    }
}
