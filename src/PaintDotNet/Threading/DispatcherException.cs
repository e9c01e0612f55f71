using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// A dispatcher was used wrongly, for example from a thread other than its own.
    /// </summary>
    public sealed class DispatcherException
        : InvalidOperationException
    {
        public DispatcherException(string message)
            : base(message)
        {
        }
    }
}
