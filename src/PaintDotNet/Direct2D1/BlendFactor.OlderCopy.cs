/*
 * Stores four floats in consecutive fields. They are set by the constructor and read or written by
 * position through an unsafe indexer that treats the struct itself as a float array. Equality and
 * hashing compare all four values element by element with float.Equals. Count reports the fixed
 * length that the indexer accepts.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct BlendFactor
        : IEquatable<BlendFactor>
    {
        /// <summary>
        /// The indexer finds element i by adding i floats to the struct's address, so these four
        /// must remain the first fields and stay in this order. Adding or reordering fields would
        /// make the index read the wrong memory.
        /// </summary>
        private float value0;
        private float value1;
        private float value2;
        private float value3;

        /// <summary>
        /// This is always 4 and matches the 0 to 3 range that the indexer validates.
        /// </summary>
        public int Count => 4;

        public unsafe float this[int index]
        {
            get
            {
                // The index must lie within 0 to 3 inclusive. Checking it before the pointer
                // arithmetic keeps the read inside this struct.
                Validate.IsClamped(index, 0, 3, nameof(index));

                // Pinning this keeps the address stable while it is dereferenced. For example,
                // index 2 reads the float 8 bytes past the start, which is value2.
                fixed (BlendFactor* thisPtr = &this)
                {
                    return *((float*)thisPtr + index);
                }
            }

            set
            {
                // The same range check and pinned address are used for writes. A write changes
                // this instance only, so setting an element on a copy (such as a struct returned
                // from a property) leaves the original unchanged.
                Validate.IsClamped(index, 0, 3, nameof(index));

                fixed (BlendFactor* thisPtr = &this)
                {
                    *((float*)thisPtr + index) = value;
                }
            }
        }

        public BlendFactor(float value0, float value1, float value2, float value3)
        {
            this.value0 = value0;
            this.value1 = value1;
            this.value2 = value2;
            this.value3 = value3;
        }

        /// <summary>
        /// float.Equals is used instead of ==, so NaN equals NaN here, which keeps Equals
        /// consistent with GetHashCode for NaN elements.
        /// </summary>
        public bool Equals(BlendFactor other)
        {
            return
                this.value0.Equals(other.value0) &&
                this.value1.Equals(other.value1) &&
                this.value2.Equals(other.value2) &&
                this.value3.Equals(other.value3);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals<BlendFactor, object>(this, obj);
        public static bool operator ==(BlendFactor a, BlendFactor b) => a.Equals(b);
        public static bool operator !=(BlendFactor a, BlendFactor b) => !(a == b);

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.value0.GetHashCode(),
                this.value1.GetHashCode(),
                this.value2.GetHashCode(),
                this.value3.GetHashCode());
        }
    }
}
