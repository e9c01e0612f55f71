using System;

namespace PaintDotNet
{
    /// <summary>
    /// How far an operation has come, in percent (0 to 100).
    /// </summary>
    public sealed class ProgressEventArgs
        : EventArgs
    {
        public ProgressEventArgs(double percent)
        {
            this.Percent = percent;
        }

        public double Percent { get; }
    }
}
