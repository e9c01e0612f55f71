using PaintDotNet.Markup;
using PaintDotNet.Numerics;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A 4x3 matrix of <see cref="double"/> elements. Column-major order.
    /// </summary>
    [DebuggerDisplay("{m11},{m12},{m13}, {m21},{m22},{m23}, {m31},{m32},{m33}, {m41},{m42},{m43}")]
    [Serializable]
    [TypeConverter(typeof(StringBasedTypeConverter<Matrix4x3Double>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Matrix4x3Double>))]
    public struct Matrix4x3Double
        : IMatrix4x3<double>,
          IEquatable<Matrix4x3Double>,
          IFormattable,
          IParseString<Matrix4x3Double>
    {
        internal double m11;
        internal double m12;
        internal double m13;
        internal double m21;
        internal double m22;
        internal double m23;
        internal double m31;
        internal double m32;
        internal double m33;
        internal double m41;
        internal double m42;
        internal double m43;

        /// <summary>
        /// A pre-boxed <see cref="Identity"/>.
        /// </summary>
        public static object BoxedIdentity => boxedIdentity ?? Identity;
        /// <summary>
        /// Static initializers run in textual order, and every static field here is declared after
        /// this one, so Identity is built through the nested helper class, which has its own
        /// initializer. The null fallback in BoxedIdentity covers a read that happens before this
        /// field is assigned. Each such read boxes a new copy.
        /// </summary>
        private static readonly object boxedIdentity = Identity;

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public static Matrix4x3Double Identity
        {
            // The identity matrix is rebuilt on every read instead of being cached, so callers
            // always get an independent copy that they can change freely.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                Matrix4x3DoubleMath.Instance.CreateIdentity(out var identity);
                return identity;
            }
        }

        /// <summary>
        /// A matrix where all the elements are equal to <see cref="double.NaN"/>.
        /// </summary>
        public static Matrix4x3Double NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // This fills all twelve elements with NaN, so IsFinite is false and IsIdentity
                // cannot match.
                Matrix4x3DoubleMath.Instance.Create(
                    double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN,
                    out var identity);
                return identity;
            }
        }

        /// <summary>
        /// Retrieves or sets the first row's first column of the matrix.
        /// </summary>
        public double M11
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m11;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m11 = value;
        }

        /// <summary>
        /// Retrieves or sets the second row's first column of the matrix.
        /// </summary>
        public double M12
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m12;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m12 = value;
        }

        /// <summary>
        /// Retrieves or sets the third row's first column of the matrix.
        /// </summary>
        public double M13
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m13;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m13 = value;
        }

        /// <summary>
        /// Retrieves or sets the first row's second column of the matrix.
        /// </summary>
        public double M21
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m21;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m21 = value;
        }

        /// <summary>
        /// Retrieves or sets the second row's second column of the matrix.
        /// </summary>
        public double M22
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m22;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m22 = value;
        }

        /// <summary>
        /// Retrieves or sets the third row's second column of the matrix.
        /// </summary>
        public double M23
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m23;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m23 = value;
        }

        /// <summary>
        /// Retrieves or sets the first row's third column of the matrix.
        /// </summary>
        public double M31
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m31;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m31 = value;
        }

        /// <summary>
        /// Retrieves or sets the second row's third column of the matrix.
        /// </summary>
        public double M32
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m32;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m32 = value;
        }

        /// <summary>
        /// Retrieves or sets the third row's third column of the matrix.
        /// </summary>
        public double M33
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m33;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m33 = value;
        }

        /// <summary>
        /// Retrieves or sets the first row's fourth column of the matrix.
        /// </summary>
        public double M41
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m41;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m41 = value;
        }

        /// <summary>
        /// Retrieves or sets the second row's fourth column of the matrix.
        /// </summary>
        public double M42
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m42;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m42 = value;
        }

        /// <summary>
        /// Retrieves or sets the third row's fourth column of the matrix.
        /// </summary>
        public double M43
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => m43;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => m43 = value;
        }

        /// <summary>
        /// Checks whether or not this matrix is finite.
        /// </summary>
        public bool IsFinite
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix4x3DoubleMath.Instance.IsFinite(ref this);
        }

        /// <summary>
        /// Checks whether or not this matrix is the identity matrix.
        /// </summary>
        public bool IsIdentity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix4x3DoubleMath.Instance.IsIdentity(ref this);
        }

        /// <summary>
        /// Constructs a matrix from the given elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Matrix4x3Double(
            double m11,
            double m12,
            double m13,
            double m21,
            double m22,
            double m23,
            double m31,
            double m32,
            double m33,
            double m41,
            double m42,
            double m43)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m13 = m13;
            this.m21 = m21;
            this.m22 = m22;
            this.m23 = m23;
            this.m31 = m31;
            this.m32 = m32;
            this.m33 = m33;
            this.m41 = m41;
            this.m42 = m42;
            this.m43 = m43;
        }

        /// <summary>
        /// Compares two <see cref="Matrix4x3Double"/> instances for equality.
        /// </summary>
        /// <param name="other">The instance to compare to.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Matrix4x3Double other)
        {
            // Equality is decided by the shared element math, and GetHashCode uses the same
            // helper, so equal matrices must hash alike. How NaN elements compare is set by that
            // helper, so a NaN matrix may not equal itself.
            return Matrix4x3DoubleMath.Instance.EqualsByRef(ref this, ref other);
        }

        /// <inheritdoc cref="Matrix4x3Double.Equals(Matrix4x3Double)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object? obj)
        {
            // This returns true only when obj holds a Matrix4x3Double with equal elements. A boxed
            // Matrix4x3Float does not match, even though it converts implicitly.
            return EquatableUtil.Equals(this, obj);
        }

        /// <inheritdoc cref="Matrix4x3Double.Equals(Matrix4x3Double)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Matrix4x3Double a, Matrix4x3Double b)
        {
            return a.Equals(b);
        }

        /// <inheritdoc cref="Matrix4x3Double.Equals(Matrix4x3Double)"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Matrix4x3Double a, Matrix4x3Double b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Returns the hash code of this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode() => Matrix4x3DoubleMath.Instance.GetHashCodeByRef(ref this);

        /// <summary>
        /// Implicit converts a single precision matrix into a double precision one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator Matrix4x3Double(Matrix4x3Float matrix)
        {
            // Every float value fits exactly in a double, so widening loses nothing, and that is
            // why this conversion can be implicit. NaN and infinities carry over unchanged.
            Matrix4x3DoubleMath.Instance.Create(
                matrix.M11, matrix.M12, matrix.M13,
                matrix.M21, matrix.M22, matrix.M23,
                matrix.M31, matrix.M32, matrix.M33,
                matrix.M41, matrix.M42, matrix.M43,
                out var result);

            return result;
        }

        private static class Matrix4x3DoubleMath
        {
            /// <summary>
            /// One shared instance holds the element math used for identity, equality, hashing and
            /// the finite and identity checks. Because it lives in a nested class, it gets its own
            /// static initializer and can be ready before the outer boxedIdentity field is set.
            /// </summary>
            public static Matrix4x3Math<double, DoubleMath, Matrix4x3Double> Instance = new();
        }

        /// <summary>
        /// Parses the given string into a new instance.
        /// </summary>
        /// <param name="source">The string to parse.</param>
        public static Matrix4x3Double Parse(string source)
        {
            // The default overload parses with invariant en-US formatting rather than the current
            // culture. The default ToString formats with the current thread's culture, so under
            // some cultures its output may not parse back through this overload.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        /// <summary>
        /// Parses the given string into a new instance.
        /// </summary>
        /// <param name="source">The string to parse.</param>
        /// <param name="formatProvider">The format provider to use.</param>
        public static Matrix4x3Double Parse(string source, IFormatProvider formatProvider)
        {
            Matrix4x3Double value;
            TokenizerHelper th = new TokenizerHelper(source, formatProvider);

            string firstToken = th.NextTokenRequired();

            // The token will already have had whitespace trimmed so we can do a
            // simple string compare.
            if (firstToken == "Identity")
            {
                // Identity is written as a single keyword by ToString, so reading it back gives
                // the exact identity matrix rather than twelve numbers. The LastTokenRequired call
                // below still rejects anything that follows the keyword.
                value = Identity;
            }
            else
            {
                // Tokens are read in field order m11 through m43, which matches the order ToString
                // writes them. A round trip therefore keeps every element in its place. All twelve
                // tokens are required, so a shorter list fails during tokenizing.
                string m11 = firstToken;
                string m12 = th.NextTokenRequired();
                string m13 = th.NextTokenRequired();
                string m21 = th.NextTokenRequired();
                string m22 = th.NextTokenRequired();
                string m23 = th.NextTokenRequired();
                string m31 = th.NextTokenRequired();
                string m32 = th.NextTokenRequired();
                string m33 = th.NextTokenRequired();
                string m41 = th.NextTokenRequired();
                string m42 = th.NextTokenRequired();
                string m43 = th.NextTokenRequired();

                // Conversion starts only after all twelve tokens have been read, so a missing
                // token is reported before a bad number is. Every value uses the same provider
                // that split the tokens, so its decimal separator matches the list separator.
                double vm11 = Convert.ToDouble(m11, formatProvider);
                double vm12 = Convert.ToDouble(m12, formatProvider);
                double vm13 = Convert.ToDouble(m13, formatProvider);
                double vm21 = Convert.ToDouble(m21, formatProvider);
                double vm22 = Convert.ToDouble(m22, formatProvider);
                double vm23 = Convert.ToDouble(m23, formatProvider);
                double vm31 = Convert.ToDouble(m31, formatProvider);
                double vm32 = Convert.ToDouble(m32, formatProvider);
                double vm33 = Convert.ToDouble(m33, formatProvider);
                double vm41 = Convert.ToDouble(m41, formatProvider);
                double vm42 = Convert.ToDouble(m42, formatProvider);
                double vm43 = Convert.ToDouble(m43, formatProvider);

                value = new Matrix4x3Double(vm11, vm12, vm13, vm21, vm22, vm23, vm31, vm32, vm33, vm41, vm42, vm43);
            }

            // This rejects trailing input, such as a thirteenth token or text after Identity, so a
            // longer list is never silently cut short.
            th.LastTokenRequired();
            return value;
        }

        /// <inheritdoc cref="Parse(string, IFormatProvider)"/>
        Matrix4x3Double IParseString<Matrix4x3Double>.Parse(string source, IFormatProvider formatProvider)
        {
            return Parse(source, formatProvider);
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        public override string ToString()
        {
            return ToString(null, null);
        }

        /// <summary>
        /// Returns a string representation of this object using the
        /// supplied format provider.
        /// </summary>
        /// <param name="provider">
        /// The provider to use when formatting property values, or null
        /// to use the formatting information from the current thread.
        /// </param>
        public string ToString(IFormatProvider? provider)
        {
            return ToString(null, provider);
        }

        /// <summary>
        /// Returns a string representation of this object using the
        /// supplied string format and format provider.
        /// </summary>
        /// <param name="format">The string format to use.</param>
        /// <param name="formatProvider">The format provider to use when formatting values, or null to use the formatting information from the current thread.</param>
        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            //  if the matrix is identity, return identity.
            if (IsIdentity)
            {
                return "Identity";
            }

            return TokenizerHelper.ConvertToString(format, formatProvider,
                                                   new object[]
                                                   {
                                                       m11,
                                                       m12,
                                                       m13,
                                                       m21,
                                                       m22,
                                                       m23,
                                                       m31,
                                                       m32,
                                                       m33,
                                                       m41,
                                                       m42,
                                                       m43
                                                   });
        }
    }
}
