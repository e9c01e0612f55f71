using System.Threading;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A bool field whose reads and writes are volatile, so a value written on one thread is seen
    /// by the next read on another (a timer thread's enabled flag, read by the thread that waits).
    /// </summary>
    internal struct VolatileBoolean
    {
        private bool value;

        public VolatileBoolean(bool value)
        {
            this.value = value;
        }

        public bool Value
        {
            get => Volatile.Read(ref this.value);
            set => Volatile.Write(ref this.value, value);
        }
    }
}
