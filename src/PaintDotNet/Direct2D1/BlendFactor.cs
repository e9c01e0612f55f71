/*
 * Stores four float blend constants in consecutive fields, lets them be read and written by index,
 * and compares them as values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

public struct BlendFactor
    : IEquatable<BlendFactor>
{
    private float value0;
    private float value1;
    private float value2;
    private float value3;

    public BlendFactor(
        float value0,
        float value1,
        float value2,
        float value3)
    {
        this.value0 = value0;
        this.value1 = value1;
        this.value2 = value2;
        this.value3 = value3;
    }

    /// <summary>
    /// Fixed at four, one per field; both indexer bounds checks rely on it.
    /// </summary>
    public readonly int Count => 4;

    public float this[int index]
    {
        readonly get
        {
            // Casting to uint turns negative indices into huge values, so one comparison rejects
            // both ends. For example, -1 becomes 4294967295, which is not below 4 and throws.
            if ((uint)index >= (uint)this.Count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            // Reaches field number index by offsetting from value0. This depends on the four
            // floats lying one after another in declaration order, which sequential struct layout
            // gives.
            return Unsafe.Add(ref Unsafe.AsRef(in this.value0), index);
        }

        set
        {
            if ((uint)index >= (uint)this.Count)
            {
                ExceptionUtil.ThrowIndexOutOfRangeException();
            }

            Unsafe.Add(ref this.value0, index) = value;
        }
    }

    #region Equality

    /// <summary>
    /// float.Equals treats NaN as equal to NaN, whereas the == operator below uses float ==, where
    /// NaN never equals itself. The two can therefore disagree when a factor holds NaN.
    /// </summary>
    public readonly bool Equals(BlendFactor other)
        => this.value0.Equals(other.value0)
            && this.value1.Equals(other.value1)
            && this.value2.Equals(other.value2)
            && this.value3.Equals(other.value3);

    public override readonly bool Equals([NotNullWhen(true)] object? obj)
        => EquatableUtil.Equals(this, obj);

    public static bool operator ==(BlendFactor a, BlendFactor b)
        => a.value0 == b.value0
            && a.value1 == b.value1
            && a.value2 == b.value2
            && a.value3 == b.value3;

    public static bool operator !=(BlendFactor a, BlendFactor b)
        => !(a == b);

    public override readonly int GetHashCode()
        => HashCodeUtil.CombineHashCodes(
            this.value0.GetHashCode(),
            this.value1.GetHashCode(),
            this.value2.GetHashCode(),
            this.value3.GetHashCode());

    #endregion
}
