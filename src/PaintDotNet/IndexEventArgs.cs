/*
 * Event data carrying a single integer index that is fixed at construction.
 */
using System;

namespace PaintDotNet
{
    public sealed class IndexEventArgs : EventArgs
    {
        private int index;

        public int Index => this.index;

        public IndexEventArgs(int i)
        {
            this.index = i;
        }
    }
}
