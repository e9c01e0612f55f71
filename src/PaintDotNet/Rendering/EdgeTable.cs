/*
 * Abstract source of scans as integer rectangles, with cloning allowed only on usable tables and a
 * helper that feeds every enumerated scan into a caller's list.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;

#nullable enable

namespace PaintDotNet.Rendering
{
    internal abstract class EdgeTable
        : ICloneable
    {
        public abstract bool IsUsable { get; }
        protected abstract EdgeTable OnClone();
        public abstract IEnumerable<RectInt32> EnumerateScans();

        /// <summary>
        /// Internal, so only this assembly can derive from it.
        /// </summary>
        internal EdgeTable()
        {
        }

        public EdgeTable Clone()
        {
            if (!IsUsable) { throw new InvalidOperationException(); }
            return OnClone();
        }

        object ICloneable.Clone() => Clone();

        /// <summary>
        /// Passing by ref lets a struct list receive the scans itself rather than a copy.
        /// </summary>
        public void GetScans<TListScans>(ref TListScans scansOutput)
            where TListScans : IList<RectInt32>
        {
            scansOutput.AddRange(EnumerateScans());
        }
    }
}
