/*
 * Identifies a resource by a 64-bit number drawn from one static counter shared by every caller.
 * Generate increments the counter atomically, so concurrent callers get distinct values starting
 * at 1. Zero is reserved for Invalid, which is also default(ResourceID). Equality and hashing use
 * only the number.
 */
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.ObjectModel
{
    public readonly struct ResourceID
        : IEquatable<ResourceID>
    {
        private const long invalidValue = 0L;
        private static long previousValue = invalidValue;
        private readonly long value;

        public static ResourceID Invalid => default;

        internal bool IsValid => this.value != invalidValue;

        public static ResourceID Generate()
        {
            long value = Interlocked.Increment(ref previousValue);

            // This is reached only if the counter wraps all the way round to zero, which would
            // hand out the reserved invalid value.
            if (value == invalidValue)
            {
                throw new InternalErrorException();
            }

            return new(value);
        }

        private ResourceID(long value)
        {
            this.value = value;
        }

        public override bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public bool Equals(ResourceID other)
        {
            return this.value == other.value;
        }

        public static bool operator ==(ResourceID x, ResourceID y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(ResourceID x, ResourceID y)
        {
            return !(x == y);
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            // Example: an ID holding 1 prints as [1].
            return FormattableString.Invariant($"[{this.value}]");
        }
    }
}
