/*
 * Represents a 4x4 float matrix as sixteen fields stored row by row, and provides construction,
 * comparison, composition and text conversion for it. Most of the arithmetic is forwarded to the
 * shared Matrix4x4FloatMath.Instance helper: identity, NaN, rotations, scaling, translation,
 * perspective, multiplication, equality, hashing, and the finiteness and identity tests. The
 * helper reads the struct through in references and writes results through out parameters.
 * Mutating methods such as Append, RotateX or Translate build a transform with a static factory
 * and then replace this with the product. The argument goes on the right when appending and on the
 * left in the Prepend variants. Parse and ToString mirror each other: an identity matrix is
 * written as the single token Identity, and any other matrix as sixteen numbers in row order, with
 * the type attributes registering string-based converter and serializer types.
 */
using PaintDotNet.Markup;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Describes a 4x4 matrix of floats.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    [TypeConverter(typeof(StringBasedTypeConverter<Matrix4x4Float>))]
    [ValueSerializer(typeof(StringBasedValueSerializer<Matrix4x4Float>))]
    [DebuggerDisplay("{m11},{m12},{m13},{m14}, {m21},{m22},{m23},{m24}, {m31},{m32},{m33},{m34}, {m41},{m42},{m43},{m44}")]
    public struct Matrix4x4Float
        : IMatrix4x4<float>, IMatrix<float>, IEquatable<Matrix4x4Float>, IFormattable, IParseString<Matrix4x4Float>
    {
        /// <summary>
        /// Sixteen elements named by row then column and declared row by row. With
        /// LayoutKind.Sequential the struct holds them in this order as 64 contiguous bytes, m11
        /// first and m44 last, which is also the order Parse reads and ToString writes them.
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

        /// <summary>
        /// The fourth row carries translation: the Matrix3x2Float conversion below places OffsetX
        /// and OffsetY in m41 and m42.
        /// </summary>
        internal float m41;
        internal float m42;
        internal float m43;
        internal float m44;

        /// <summary>
        /// Gets an identity matrix.
        /// </summary>
        /// <remarks>
        /// Multiplying any matrix by an identity matrix will result in a copy of the original matrix.
        /// This is why the identity matrix is also sometimes called a unit matrix.
        /// </remarks>
        public static Matrix4x4Float Identity
        {
            // Asks the helper for a fresh identity on every read. Because the result is a struct,
            // it is the caller's own copy, so mutating it through the setters or Append never
            // affects other callers.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateIdentity(out Matrix4x4Float result);
                return result;
            }
        }

        /// <summary>
        /// Hands out one shared boxed identity, so callers that need an object avoid a new
        /// allocation each time. If the cached field is still null, the ?? falls back to boxing a
        /// new identity.
        /// </summary>
        public static object BoxedIdentity => boxedIdentity ?? Identity;

        /// <summary>
        /// Boxed once during static initialization and never reassigned afterward, so every
        /// BoxedIdentity caller receives the same object.
        /// </summary>
        private static readonly object boxedIdentity = Matrix4x4Float.Identity;

        /// <summary>
        /// Gets a matrix4x4f where all items are NaN.
        /// </summary>
        public static Matrix4x4Float NaN
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Fills all sixteen slots with float.NaN. Under IEEE float arithmetic, a NaN term
                // turns every sum or product it enters into NaN.
                Matrix4x4Float.Matrix4x4FloatMath.Instance.Create(
                    float.NaN, float.NaN, float.NaN, float.NaN,
                    float.NaN, float.NaN, float.NaN, float.NaN,
                    float.NaN, float.NaN, float.NaN, float.NaN,
                    float.NaN, float.NaN, float.NaN, float.NaN,
                out Matrix4x4Float result);
                return result;
            }
        }

        /// <inheritdoc/>
        public float M11 {
            // Each element property reads or writes its field directly with no validation, so NaN
            // or infinity can be stored; IsFinite is the way to detect that afterward.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m11;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m11 = value;
        }

        /// <inheritdoc/>
        public float M12 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m12;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m12 = value;
        }

        /// <inheritdoc/>
        public float M13 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m13;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m13 = value;
        }

        /// <inheritdoc/>
        public float M14 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m14;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m14 = value;
        }

        /// <inheritdoc/>
        public float M21 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m21;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m21 = value;
        }

        /// <inheritdoc/>
        public float M22 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m22;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m22 = value;
        }

        /// <inheritdoc/>
        public float M23 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m23;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m23 = value;
        }

        /// <inheritdoc/>
        public float M24 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m24;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m24 = value;
        }

        /// <inheritdoc/>
        public float M31 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m31;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m31 = value;
        }

        /// <inheritdoc/>
        public float M32 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m32;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m32 = value;
        }

        /// <inheritdoc/>
        public float M33 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m33;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m33 = value;
        }

        /// <inheritdoc/>
        public float M34 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m34;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m34 = value;
        }

        /// <inheritdoc/>
        public float M41 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m41;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m41 = value;
        }

        /// <inheritdoc/>
        public float M42 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m42;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m42 = value;
        }

        /// <inheritdoc/>
        public float M43 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m43;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m43 = value;
        }

        /// <inheritdoc/>
        public float M44 {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.m44;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.m44 = value;
        }

        /// <inheritdoc/>
        public bool IsFinite
        {
            // Decided by the helper from all elements. Passing this by in reference avoids copying
            // the 64-byte struct for the call.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix4x4Float.Matrix4x4FloatMath.Instance.IsFinite(in this);
        }

        /// <inheritdoc/>
        public bool IsIdentity
        {
            // ToString depends on this test: when it holds, the whole matrix is written as the
            // single word Identity.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Matrix4x4Float.Matrix4x4FloatMath.Instance.IsIdentity(in this);
        }

        /// <summary>
        /// Arguments follow the row-by-row field order, so the first four fill the top row. No
        /// checks are made, so any float, including NaN or infinity, is kept as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Matrix4x4Float(
            float m11, float m12, float m13, float m14,
            float m21, float m22, float m23, float m24,
            float m31, float m32, float m33, float m34,
            float m41, float m42, float m43, float m44)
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
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Matrix4x4Float other)
        {
            // Element comparison is left to the helper. Operators == and != route here, so both
            // operators share this one rule.
            return Matrix4x4Float.Matrix4x4FloatMath.Instance.EqualsByRef(in this, in other);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override bool Equals(object? obj)
        {
            // Object-typed equality is delegated to EquatableUtil rather than comparing fields
            // here.
            return EquatableUtil.Equals(this, obj);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Matrix4x4Float a, Matrix4x4Float b)
        {
            return a.Equals(b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Matrix4x4Float a, Matrix4x4Float b)
        {
            // Defined as the negation of ==, so for any pair exactly one of the two operators is
            // true.
            return !(a == b);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override int GetHashCode()
        {
            // Hash codes come from the same helper that defines equality, so any change to either
            // rule belongs in that helper alongside the other.
            return Matrix4x4Float.Matrix4x4FloatMath.Instance.GetHashCodeByRef(in this);
        }

        /// <summary>
        /// Narrows each element independently with a C# double-to-float cast, which rounds to the
        /// nearest float; for example, 0.1 becomes 0.100000001490116. Values beyond the float range
        /// become positive or negative infinity, so the result can fail IsFinite even when the
        /// source matrix is finite.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static explicit operator Matrix4x4Float(Matrix4x4Double matrix)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.Create(
                (float)matrix.M11, (float)matrix.M12, (float)matrix.M13, (float)matrix.M14,
                (float)matrix.M21, (float)matrix.M22, (float)matrix.M23, (float)matrix.M24,
                (float)matrix.M31, (float)matrix.M32, (float)matrix.M33, (float)matrix.M34,
                (float)matrix.M41, (float)matrix.M42, (float)matrix.M43, (float)matrix.M44,
                out Matrix4x4Float result);
            return result;
        }

        /// <summary>
        /// Embeds a 2D affine transform: its 2x2 linear part goes in the top-left, OffsetX and
        /// OffsetY go in the fourth row, and m33 = 1 lets z pass through unchanged. For example, a
        /// 3x2 translation by (5, 7) becomes the identity with m41 = 5 and m42 = 7.
        /// </summary>
        public static explicit operator Matrix4x4Float(Matrix3x2Float matrix)
        {
            return new Matrix4x4Float(
                matrix.M11, matrix.M12, 0, 0,
                matrix.M21, matrix.M22, 0, 0,
                0,          0,          1, 0,
                matrix.OffsetX, matrix.OffsetY, 0, 1);
        }

        /// <summary>
        /// Forwards to Multiply. In general a * b and b * a differ, and the mutating methods below
        /// depend on this operator for their ordering.
        /// </summary>
        public static Matrix4x4Float operator *(Matrix4x4Float a, Matrix4x4Float b)
        {
            return Matrix4x4Float.Multiply(a, b);
        }

        /// <summary>
        /// Replaces this with this * matrix, putting the argument on the right. Because the method
        /// reassigns this, calling it on a copy, such as a value just returned by a property,
        /// changes only that copy.
        /// </summary>
        public void Append(Matrix4x4Float matrix)
        {
            this = this * matrix;
        }

        /// <summary>
        /// Both operands are passed by in reference and the helper writes the product into r. Which
        /// operand's transform takes effect first is fixed by the helper's multiplication order.
        /// </summary>
        public static Matrix4x4Float Multiply(Matrix4x4Float a, Matrix4x4Float b)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.Transform(in a, in b, out Matrix4x4Float r);
            return r;
        }

        /// <summary>
        /// Mirror of Append: the argument goes on the left, so for non-commuting transforms the
        /// result differs from Append.
        /// </summary>
        public void Prepend(Matrix4x4Float matrix)
        {
            this = matrix * this;
        }

        /// <summary>
        /// Delegates to the helper with depth as given. No range check happens here, so a zero or
        /// negative depth reaches the helper unchanged.
        /// </summary>
        public static Matrix4x4Float Perspective(float depth)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreatePerspective(depth, out Matrix4x4Float result);
            return result;
        }

        /// <summary>
        /// Every RotateX, RotateY and RotateZ overload follows one pattern. It builds the rotation
        /// with the matching static factory, then multiplies with this on the left for the plain
        /// form and on the right for the Prepend form.
        /// </summary>
        public void RotateX(float angleX)
        {
            this = this * Matrix4x4Float.RotationX(angleX);
        }

        public void RotateXPrepend(float angleX)
        {
            this = Matrix4x4Float.RotationX(angleX) * this;
        }

        /// <summary>
        /// The ByRadians variants get their rotation from a separate helper factory instead of
        /// converting the angle here, so the two families never share a code path in this struct.
        /// </summary>
        public void RotateXByRadians(float radX)
        {
            this = this * Matrix4x4Float.RotationXByRadians(radX);
        }

        public void RotateXByRadiansPrepend(float radX)
        {
            this = Matrix4x4Float.RotationXByRadians(radX) * this;
        }

        /// <summary>
        /// Returns the rotation on its own without touching any instance; the Rotate methods
        /// combine it with an existing matrix.
        /// </summary>
        public static Matrix4x4Float RotationX(float angleX)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationX(angleX, out Matrix4x4Float result);
            return result;
        }

        public static Matrix4x4Float RotationXByRadians(float radX)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationXByRadians(radX, out Matrix4x4Float result);
            return result;
        }

        public void RotateY(float angleY)
        {
            this = this * Matrix4x4Float.RotationY(angleY);
        }

        public void RotateYPrepend(float angleY)
        {
            this = Matrix4x4Float.RotationY(angleY) * this;
        }

        public void RotateYByRadians(float radY)
        {
            this = this * Matrix4x4Float.RotationYByRadians(radY);
        }

        public void RotateYByRadiansPrepend(float radY)
        {
            this = Matrix4x4Float.RotationYByRadians(radY) * this;
        }

        public static Matrix4x4Float RotationY(float angleY)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationY(angleY, out Matrix4x4Float result);
            return result;
        }

        public static Matrix4x4Float RotationYByRadians(float radY)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationYByRadians(radY, out Matrix4x4Float result);
            return result;
        }

        public void RotateZ(float angleZ)
        {
            this = this * Matrix4x4Float.RotationZ(angleZ);
        }

        public void RotateZPrepend(float angleZ)
        {
            this = Matrix4x4Float.RotationZ(angleZ) * this;
        }

        public void RotateZByRadians(float radZ)
        {
            this = this * Matrix4x4Float.RotationZByRadians(radZ);
        }

        public void RotateZByRadiansPrepend(float radZ)
        {
            this = Matrix4x4Float.RotationZByRadians(radZ) * this;
        }

        public static Matrix4x4Float RotationZ(float angleZ)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationZ(angleZ, out Matrix4x4Float result);
            return result;
        }

        public static Matrix4x4Float RotationZByRadians(float radZ)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationZByRadians(radZ, out Matrix4x4Float result);
            return result;
        }

        /// <summary>
        /// The axis components and angle go to the helper unchanged; no normalization of the axis
        /// is performed in this struct.
        /// </summary>
        public void Rotate(float axisX, float axisY, float axisZ, float angle)
        {
            this = this * Matrix4x4Float.RotationArbitraryAxis(axisX, axisY, axisZ, angle);
        }

        public void RotatePrepend(float axisX, float axisY, float axisZ, float angle)
        {
            this = Matrix4x4Float.RotationArbitraryAxis(axisX, axisY, axisZ, angle) * this;
        }

        public void RotateByRadians(float axisX, float axisY, float axisZ, float radians)
        {
            this = this * Matrix4x4Float.RotationArbitraryAxisByRadians(axisX, axisY, axisZ, radians);
        }

        public void RotateByRadiansPrepend(float axisX, float axisY, float axisZ, float radians)
        {
            this = Matrix4x4Float.RotationArbitraryAxisByRadians(axisX, axisY, axisZ, radians) * this;
        }

        /// <summary>
        /// Static factory behind Rotate and RotatePrepend; it forwards the axis and angle to the
        /// helper.
        /// </summary>
        public static Matrix4x4Float RotationArbitraryAxis(float axisX, float axisY, float axisZ, float angle)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationArbitraryAxis(axisX, axisY, axisZ, angle, out Matrix4x4Float result);
            return result;
        }

        public static Matrix4x4Float RotationArbitraryAxisByRadians(float axisX, float axisY, float axisZ, float radians)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateRotationArbitraryAxisByRadians(axisX, axisY, axisZ, radians, out Matrix4x4Float result);
            return result;
        }

        /// <summary>
        /// Scale appends and ScalePrepend prepends the matrix from Scaling, so the two differ
        /// whenever the existing matrix does not commute with the scaling.
        /// </summary>
        public void Scale(float scaleX, float scaleY, float scaleZ)
        {
            this = this * Matrix4x4Float.Scaling(scaleX, scaleY, scaleZ);
        }

        public static Matrix4x4Float Scaling(float scaleX, float scaleY, float scaleZ)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateScaling(scaleX, scaleY, scaleZ, out Matrix4x4Float result);
            return result;
        }

        public void ScalePrepend(float scaleX, float scaleY, float scaleZ)
        {
            this = Matrix4x4Float.Scaling(scaleX, scaleY, scaleZ) * this;
        }

        /// <summary>
        /// Translate and TranslatePrepend differ only in operand order, so after a rotation or
        /// scale they generally give different matrices.
        /// </summary>
        public void Translate(float dx, float dy, float dz)
        {
            this = this * Matrix4x4Float.Translation(dx, dy, dz);
        }

        public void TranslatePrepend(float dx, float dy, float dz)
        {
            this = Matrix4x4Float.Translation(dx, dy, dz) * this;
        }

        public static Matrix4x4Float Translation(float dx, float dy, float dz)
        {
            Matrix4x4Float.Matrix4x4FloatMath.Instance.CreateTranslation(dx, dy, dz, out Matrix4x4Float result);
            return result;
        }

        /// <summary>
        /// Uses the fixed TypeConverterHelper.InvariantEnglishUS provider, so text parsed here does
        /// not depend on the current culture's decimal separator.
        /// </summary>
        public static Matrix4x4Float Parse(string source)
        {
            return Matrix4x4Float.Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static Matrix4x4Float Parse(string source, IFormatProvider formatProvider)
        {
            // The tokenizer splits the source using the provider. Each NextTokenRequired call asks
            // for one more token, and all sixteen are collected before any of them is converted to
            // a number.
            TokenizerHelper th = new TokenizerHelper(source, formatProvider);
            string firstToken = th.NextTokenRequired();

            Matrix4x4Float result;

            // The literal Identity, compared case-sensitively with ==, matches what ToString
            // writes for an identity matrix. Any other first token is taken as the text of m11.
            if (firstToken == "Identity")
            {
                result = Matrix4x4Float.Identity;
            }
            else
            {
                string token1 = firstToken;
                string token2 = th.NextTokenRequired();
                string token3 = th.NextTokenRequired();
                string token4 = th.NextTokenRequired();

                string token5 = th.NextTokenRequired();
                string token6 = th.NextTokenRequired();
                string token7 = th.NextTokenRequired();
                string token8 = th.NextTokenRequired();

                string token9 = th.NextTokenRequired();
                string token10 = th.NextTokenRequired();
                string token11 = th.NextTokenRequired();
                string token12 = th.NextTokenRequired();

                string token13 = th.NextTokenRequired();
                string token14 = th.NextTokenRequired();
                string token15 = th.NextTokenRequired();
                string token16 = th.NextTokenRequired();

                // Convert.ToSingle parses each token with the same provider and throws
                // FormatException for a token that is not a number. The values fill m11 through
                // m44 in reading order, row by row.
                float m11 = Convert.ToSingle(token1, formatProvider);
                float m12 = Convert.ToSingle(token2, formatProvider);
                float m13 = Convert.ToSingle(token3, formatProvider);
                float m14 = Convert.ToSingle(token4, formatProvider);

                float m21 = Convert.ToSingle(token5, formatProvider);
                float m22 = Convert.ToSingle(token6, formatProvider);
                float m23 = Convert.ToSingle(token7, formatProvider);
                float m24 = Convert.ToSingle(token8, formatProvider);

                float m31 = Convert.ToSingle(token9, formatProvider);
                float m32 = Convert.ToSingle(token10, formatProvider);
                float m33 = Convert.ToSingle(token11, formatProvider);
                float m34 = Convert.ToSingle(token12, formatProvider);

                float m41 = Convert.ToSingle(token13, formatProvider);
                float m42 = Convert.ToSingle(token14, formatProvider);
                float m43 = Convert.ToSingle(token15, formatProvider);
                float m44 = Convert.ToSingle(token16, formatProvider);

                result = new Matrix4x4Float(
                    m11, m12, m13, m14,
                    m21, m22, m23, m24,
                    m31, m32, m33, m34,
                    m41, m42, m43, m44);
            }

            // Runs on both branches, so any text after Identity or after the sixteenth number is
            // checked as well.
            th.LastTokenRequired();
            return result;
        }

        /// <summary>
        /// Explicit interface implementation, so generic code constrained on IParseString can parse
        /// through an instance. It ignores the instance's own values and calls the static Parse.
        /// </summary>
        Matrix4x4Float IParseString<Matrix4x4Float>.Parse(string source, IFormatProvider formatProvider)
        {
            return Matrix4x4Float.Parse(source, formatProvider);
        }

        public override string ToString()
        {
            // Passes null for both format and provider, leaving number formatting to the choices
            // TokenizerHelper.ConvertToString makes.
            return ToString(null, null);
        }

        public string ToString(IFormatProvider? provider)
        {
            return ToString(null, provider);
        }

        public string ToString(string? format, IFormatProvider? formatProvider)
        {
            // An identity matrix short-circuits to one word, which Parse recognizes; in that case
            // the format string and provider are unused.
            if (IsIdentity)
            {
                return "Identity";
            }
            else
            {
                // Elements are boxed into an object array in row order, the same order Parse reads
                // them. Whether the output parses back to the exact same matrix depends on the
                // format string, since a short format such as F1 can drop digits.
                return
                    TokenizerHelper.ConvertToString(format, formatProvider, new object[]
                    {
                        m11, m12, m13, m14,
                        m21, m22, m23, m24,
                        m31, m32, m33, m34,
                        m41, m42, m43, m44
                    });
            }
        }

        /// <summary>
        /// Nested holder for the shared math helper; every factory, test and comparison in the
        /// struct reaches the helper through Instance.
        /// </summary>
        private static class Matrix4x4FloatMath
        {
            /// <summary>
            /// Static, so a single value serves every Matrix4x4Float; the empty static constructor
            /// adds no initialization of its own.
            /// </summary>
            public static Matrix4x4Math<float, FloatMath, Matrix4x4Float> Instance;

            static Matrix4x4FloatMath()
            {
            }
        }
    }
}
