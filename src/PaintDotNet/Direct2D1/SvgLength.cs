/*
 * Holds an SVG length as a float value plus its units, and gives the pair value equality over both
 * fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public struct SvgLength : IEquatable<SvgLength>
    {
        public float Value { get; set; }
        public SvgLengthUnits Units { get; set; }
        
        public SvgLength(float value, SvgLengthUnits units)
        {
            Value = value;
            Units = units;
        }
        
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<SvgLength, object>(this, obj);
        }
        
        public readonly bool Equals(SvgLength other)
        {
            return Equals(in other);
        }
        
        /// <summary>
        /// OverloadResolutionPriority(1) makes calls with an SvgLength argument bind to this in
        /// overload rather than the by-value one.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public readonly bool Equals(in SvgLength other)
        {
            // Uses float.Equals, so two NaN values compare equal here. Operator == below uses
            // float ==, under which NaN never equals NaN.
            return
                Value.Equals(other.Value) &&
                Units == other.Units;
        }
        
        public static bool operator ==(in SvgLength a, in SvgLength b)
        {
            return
                a.Value == b.Value &&
                a.Units == b.Units;
        }
        
        public static bool operator !=(in SvgLength a, in SvgLength b)
        {
            return !(a == b);
        }
        
        /// <summary>
        /// Combines the float's hash with the integer value of the units, matching Equals on both
        /// fields.
        /// </summary>
        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                Value.GetHashCode(),
                (int)Units
            );
        }
    }
}
