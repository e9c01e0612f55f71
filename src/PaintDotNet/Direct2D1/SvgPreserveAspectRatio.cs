/*
 * Holds the three parts of an SVG preserveAspectRatio setting (defer flag, alignment and
 * meet-or-slice scaling) with value equality. It is read from and written to SVG elements as raw
 * bytes through SvgElementExtensions, so the element sees exactly its three private fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public struct SvgPreserveAspectRatio : IEquatable<SvgPreserveAspectRatio>
    {
        /// <summary>
        /// Defer is stored as a uint. The setter writes only 1 or 0, but the getter reads any
        /// non-zero value as true, so a 2 arriving from raw bytes still reads as true.
        /// </summary>
        private uint defer;
        private SvgAspectAlign align;
        private SvgAspectScaling meetOrSlice;
        
        public bool Defer
        {
            readonly get => defer != 0;
            set => defer = value ? 1U : 0;
        }
        
        public SvgAspectAlign Align
        {
            readonly get => align;
            set => align = value;
        }
        
        public SvgAspectScaling MeetOrSlice
        {
            readonly get => meetOrSlice;
            set => meetOrSlice = value;
        }
        
        public SvgPreserveAspectRatio(bool defer, SvgAspectAlign align, SvgAspectScaling meetOrSlice)
        {
            Defer = defer;
            Align = align;
            MeetOrSlice = meetOrSlice;
        }
        
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<SvgPreserveAspectRatio, object>(this, obj);
        }
        
        public readonly bool Equals(SvgPreserveAspectRatio other)
        {
            return Equals(in other);
        }
        
        [OverloadResolutionPriority(1)]
        public readonly bool Equals(in SvgPreserveAspectRatio other)
        {
            // Compares Defer through the property, so raw field values 1 and 2 count as equal.
            // GetHashCode also hashes the bool, which keeps the hash in step with this comparison.
            return
                Defer == other.Defer &&
                Align == other.Align &&
                MeetOrSlice == other.MeetOrSlice;
        }
        
        /// <summary>
        /// Unlike in SvgLength, the operator simply delegates to Equals(in), so == and Equals
        /// always agree.
        /// </summary>
        public static bool operator ==(in SvgPreserveAspectRatio a, in SvgPreserveAspectRatio b)
        {
            return a.Equals(in b);
        }
        
        public static bool operator !=(in SvgPreserveAspectRatio a, in SvgPreserveAspectRatio b)
        {
            return !(a == b);
        }
        
        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                Defer.GetHashCode(),
                (int)Align,
                (int)MeetOrSlice
            );
        }
    }
}
