/*
 * A value type for a matrix of five rows and four columns of floats, stored as twenty fields from
 * m11 to m54 in row-major order, with text formatting and parsing. Creating the identity, and the
 * finiteness, identity, equality and hash checks, are passed to the shared
 * Matrix5x4FloatMath.Instance helper with the struct passed by ref. ToString writes either the
 * word "Identity" or all twenty values in row-major order, and Parse accepts exactly those two
 * forms. The two must therefore stay in step for text to round-trip. An explicit conversion
 * narrows a Matrix5x4Double entry by entry.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Markup;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// The debugger display lists the entries grouped by row, four per row, in the same order as
    /// the fields, the constructor, Parse and ToString.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Matrix5x4Float>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Matrix5x4Float>))]
    [DebuggerDisplay("{m11},{m12},{m13},{m14}, {m21},{m22},{m23},{m24}, {m31},{m32},{m33},{m34}, {m41},{m42},{m43},{m44}, {m51},{m52},{m53},{m54}")]
    public struct Matrix5x4Float
        : IMatrix5x4<float>,
          IMatrix<float>,
          IEquatable<Matrix5x4Float>,
          IFormattable,
          IParseString<Matrix5x4Float>
    {
        /// <summary>
        /// Every helper call in the struct reads Instance from this nested class, so the helper
        /// lives in static state outside the matrix and never adds to its size.
        /// </summary>
        private static class Matrix5x4FloatMath
        {
            public static Matrix5x4Math<float, Matrix5x4Float> Instance;

            /// <summary>
            /// An explicit static constructor, even an empty one, stops the C# compiler from
            /// marking the class beforefieldinit. The class's static initialization then runs
            /// exactly at first access to one of its members.
            /// </summary>
            static Matrix5x4FloatMath()
            {
            }
        }

        /// <summary>
        /// The identity is boxed once when the type initializes. BoxedIdentity can then hand out
        /// the same object on every call instead of allocating a new box each time; the ?? falls
        /// back to boxing a fresh Identity if the field is still null.
        /// </summary>
        private static readonly object boxedIdentity = Identity;
        /// <summary>
        /// Gets an instance that encapsulates the identity matrix suitable for boxing multiple times.
        /// </summary>
        public static object BoxedIdentity => boxedIdentity ?? Identity;
        public static Matrix5x4Float Identity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Each get builds a new value through the helper, so changing the returned copy
                // never affects later reads of Identity.
                Matrix5x4Float identity;
                Matrix5x4FloatMath.Instance.CreateIdentity(out identity);
                return identity;
            }
        }

        public static Matrix5x4Float NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // All twenty entries are set to float.NaN through the helper's twenty-argument
                // Create, in row-major order.
                Matrix5x4Float nan;
                Matrix5x4FloatMath.Instance.Create(
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    out nan);
                return nan;
            }
        }

        /// <summary>
        /// The fields are internal, so other code in the assembly can read and write entries
        /// directly without going through the M properties. Row 1 holds m11 to m14, and each later
        /// group of four is one more row.
        /// </summary>
        internal float m11;
        internal float m12;
        internal float m13;
        internal float m14;

        internal float m21;
        internal float m22;
        internal float m23;
        internal float m24;

        internal float m31;
        internal float m32;
        internal float m33;
        internal float m34;

        internal float m41;
        internal float m42;
        internal float m43;
        internal float m44;

        /// <summary>
        /// The fifth row, m51 to m54, is the extra row that makes this 5x4 rather than a square
        /// 4x4.
        /// </summary>
        internal float m51;
        internal float m52;
        internal float m53;
        internal float m54;

        /// <summary>
        /// The M properties are plain get and set wrappers with no checks, so any float, including
        /// NaN or infinity, can be stored.
        /// </summary>
        public float M11
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m11;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m11 = value;
        }

        public float M12
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m12;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m12 = value;
        }

        public float M13
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m13;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m13 = value;
        }

        public float M14
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m14;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m14 = value;
        }

        public float M21
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m21;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m21 = value;
        }

        public float M22
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m22;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m22 = value;
        }

        public float M23
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m23;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m23 = value;
        }

        public float M24
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m24;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m24 = value;
        }

        public float M31
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m31;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m31 = value;
        }

        public float M32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m32;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m32 = value;
        }

        public float M33
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m33;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m33 = value;
        }

        public float M34
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m34;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m34 = value;
        }

        public float M41
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m41;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m41 = value;
        }

        public float M42
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m42;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m42 = value;
        }

        public float M43
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m43;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m43 = value;
        }

        public float M44
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m44;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m44 = value;
        }

        public float M51
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m51;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m51 = value;
        }

        public float M52
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m52;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m52 = value;
        }

        public float M53
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m53;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m53 = value;
        }

        public float M54
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m54;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m54 = value;
        }

        /// <summary>
        /// `ref this` lets the helper read the twenty floats in place rather than receive a copy of
        /// the whole struct.
        /// </summary>
        public bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix5x4FloatMath.Instance.IsFinite(ref this);
        }

        /// <summary>
        /// ToString relies on this check to decide between writing "Identity" and writing the
        /// twenty numbers.
        /// </summary>
        public bool IsIdentity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix5x4FloatMath.Instance.IsIdentity(ref this);
        }

        /// <summary>
        /// The parameters follow row-major order. Parse passes its twenty converted values here
        /// positionally, so reordering parameters would silently transpose parsed data.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Matrix5x4Float(
            float m11,
            float m12,
            float m13,
            float m14,
            float m21,
            float m22,
            float m23,
            float m24,
            float m31,
            float m32,
            float m33,
            float m34,
            float m41,
            float m42,
            float m43,
            float m44,
            float m51,
            float m52,
            float m53,
            float m54)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m13 = m13;
            this.m14 = m14;
            this.m21 = m21;
            this.m22 = m22;
            this.m23 = m23;
            this.m24 = m24;
            this.m31 = m31;
            this.m32 = m32;
            this.m33 = m33;
            this.m34 = m34;
            this.m41 = m41;
            this.m42 = m42;
            this.m43 = m43;
            this.m44 = m44;
            this.m51 = m51;
            this.m52 = m52;
            this.m53 = m53;
            this.m54 = m54;
        }

        /// <summary>
        /// `other` is already a by-value copy, and passing it by ref to EqualsByRef avoids a second
        /// copy of the twenty floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Matrix5x4Float other) => Matrix5x4FloatMath.Instance.EqualsByRef(ref this, ref other);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// Both operators go through Equals(Matrix5x4Float), so == and != always give opposite
        /// answers for the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Matrix5x4Float a, Matrix5x4Float b) => a.Equals(b);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Matrix5x4Float a, Matrix5x4Float b) => !(a == b);

        /// <summary>
        /// The hash comes from the same helper as the equality test, reading this struct by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() => Matrix5x4FloatMath.Instance.GetHashCodeByRef(ref this);

        /// <summary>
        /// Each of the twenty double entries is cast to float, which rounds to the nearest float. A
        /// double too large for float, such as 1e300, becomes infinity, so the result can have
        /// IsFinite false even when the source had it true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Matrix5x4Float(Matrix5x4Double matrix)
        {
            Matrix5x4Float result;

            Matrix5x4FloatMath.Instance.Create(
                (float)matrix.M11,
                (float)matrix.M12,
                (float)matrix.M13,
                (float)matrix.M14,
                (float)matrix.M21,
                (float)matrix.M22,
                (float)matrix.M23,
                (float)matrix.M24,
                (float)matrix.M31,
                (float)matrix.M32,
                (float)matrix.M33,
                (float)matrix.M34,
                (float)matrix.M41,
                (float)matrix.M42,
                (float)matrix.M43,
                (float)matrix.M44,
                (float)matrix.M51,
                (float)matrix.M52,
                (float)matrix.M53,
                (float)matrix.M54,
                out result);

            return result;
        }

        /// <summary>
        /// The format provider is fixed to TypeConverterHelper.InvariantEnglishUS rather than taken
        /// from the current thread culture.
        /// </summary>
        public static Matrix5x4Float Parse(string source)
        {
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        /// <summary>
        /// The first token decides the form. The exact, case-sensitive word "Identity" yields the
        /// identity matrix. Otherwise the first token is itself the first number and nineteen more
        /// are required, for twenty in all.
        /// </summary>
        public static Matrix5x4Float Parse(string source, IFormatProvider formatProvider)
        {
            Matrix5x4Float matrix;
            var th = new TokenizerHelper(source, formatProvider);
            string firstToken = th.NextTokenRequired();

            // String == compares ordinally, so "identity" or " Identity" does not match and goes
            // on to numeric conversion instead.
            if (firstToken == "Identity")
            {
                matrix = Matrix5x4Float.Identity;
            }
            else
            {
                // All nineteen remaining tokens are read before any conversion. Too few tokens is
                // therefore reported by NextTokenRequired before any number is checked for format.
                string t1 = th.NextTokenRequired();
                string t2 = th.NextTokenRequired();
                string t3 = th.NextTokenRequired();
                string t4 = th.NextTokenRequired();
                string t5 = th.NextTokenRequired();
                string t6 = th.NextTokenRequired();
                string t7 = th.NextTokenRequired();
                string t8 = th.NextTokenRequired();
                string t9 = th.NextTokenRequired();
                string t10 = th.NextTokenRequired();
                string t11 = th.NextTokenRequired();
                string t12 = th.NextTokenRequired();
                string t13 = th.NextTokenRequired();
                string t14 = th.NextTokenRequired();
                string t15 = th.NextTokenRequired();
                string t16 = th.NextTokenRequired();
                string t17 = th.NextTokenRequired();
                string t18 = th.NextTokenRequired();
                string t19 = th.NextTokenRequired();
                // The numbers are offset by one: v1 comes from firstToken and each v(n+1) from
                // t(n). For example, t4 becomes v5, which the constructor stores in m21, the first
                // entry of row 2, and t19 becomes v20, stored in m54.
                float v1 = Convert.ToSingle(firstToken, formatProvider);
                float v2 = Convert.ToSingle(t1, formatProvider);
                float v3 = Convert.ToSingle(t2, formatProvider);
                float v4 = Convert.ToSingle(t3, formatProvider);
                float v5 = Convert.ToSingle(t4, formatProvider);
                float v6 = Convert.ToSingle(t5, formatProvider);
                float v7 = Convert.ToSingle(t6, formatProvider);
                float v8 = Convert.ToSingle(t7, formatProvider);
                float v9 = Convert.ToSingle(t8, formatProvider);
                float v10 = Convert.ToSingle(t9, formatProvider);
                float v11 = Convert.ToSingle(t10, formatProvider);
                float v12 = Convert.ToSingle(t11, formatProvider);
                float v13 = Convert.ToSingle(t12, formatProvider);
                float v14 = Convert.ToSingle(t13, formatProvider);
                float v15 = Convert.ToSingle(t14, formatProvider);
                float v16 = Convert.ToSingle(t15, formatProvider);
                float v17 = Convert.ToSingle(t16, formatProvider);
                float v18 = Convert.ToSingle(t17, formatProvider);
                float v19 = Convert.ToSingle(t18, formatProvider);
                float v20 = Convert.ToSingle(t19, formatProvider);
                // The values go to the constructor in row-major order, matching the order ToString
                // writes them.
                matrix = new Matrix5x4Float(v1, v2, v3, v4, v5, v6, v7, v8, v9, v10, v11, v12, v13, v14, v15, v16, v17, v18, v19, v20);
            }

            // This runs on both branches, only after every expected token has been consumed,
            // whether that is the single word "Identity" or the twentieth number.
            th.LastTokenRequired();
            return matrix;
        }

        /// <summary>
        /// This explicit implementation lets generic code parse through
        /// IParseString&lt;Matrix5x4Float&gt;. It ignores the instance it is called on and forwards
        /// to the static Parse.
        /// </summary>
        Matrix5x4Float IParseString<Matrix5x4Float>.Parse(string source, IFormatProvider formatProvider)
        {
            return Parse(source, formatProvider);
        }

        /// <summary>
        /// Null for both format and provider is passed on to TokenizerHelper.ConvertToString
        /// unchanged.
        /// </summary>
        public override string ToString()
        {
            return this.ToString(null, null);
        }

        /// <summary>
        /// Only the provider is given here; the format stays null.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            return this.ToString(null, provider);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The word "Identity" is exactly the token Parse checks first, so an identity matrix
            // round-trips through this short form instead of twenty numbers.
            if (IsIdentity)
            {
                return "Identity";
            }
            else
            {
                // The twenty floats are boxed into an object array in row-major order, the same
                // order Parse reads them back into the constructor.
                return TokenizerHelper.ConvertToString(format, formatProvider, new object[] { m11, m12, m13, m14, m21, m22, m23, m24, m31, m32, m33, m34, m41, m42, m43, m44, m51, m52, m53, m54 });
            }
        }
    }
}
