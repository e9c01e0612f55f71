using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    // The members of IEquatable<RegionPtr<T>> that RegionPtr_1.cs declares but leaves out: two
    // regions are equal when they have the same pointer, size and stride, as operator == there says.
    public readonly partial struct RegionPtr<T>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(RegionPtr<T> other) => this == other;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(in RegionPtr<T> region1, in RegionPtr<T> region2) => !(region1 == region2);

        public override unsafe int GetHashCode() => HashCodeUtil.CombineHashCodes(
            ((nint)this.ptr).GetHashCode(),
            this.size.GetHashCode(),
            this.stride.GetHashCode());
    }
}
