/*
 * Holds a 3x3 matrix of doubles as nine init-only values and offers construction from rows,
 * columns or a diagonal, the determinant, a conditioning test, the adjugate inverse, the vector
 * transform, the product and exact equality. IsWellConditioned and Inverse both build on
 * Determinant, and IsWellConditioned reads the elements through the indexer. The product is built
 * from Transform, so composing two matrices and then transforming gives the same result as
 * transforming twice.
 */
using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// A 3x3 matrix of doubles, row-major (M12 is row 1, column 2), that transforms column vectors:
/// Transform(v) is M * v. The colour code uses it for RGB-to-XYZ colorant matrices and their
/// chromatic adaptation.
/// </summary>
public readonly struct Matrix3x3Double
    : IEquatable<Matrix3x3Double>
{
    /// <summary>
    /// Init-only, so a changed matrix is a new value made by the constructor or a with expression;
    /// an existing value never changes.
    /// </summary>
    public double M11 { get; init; }
    public double M12 { get; init; }
    public double M13 { get; init; }
    public double M21 { get; init; }
    public double M22 { get; init; }
    public double M23 { get; init; }
    public double M31 { get; init; }
    public double M32 { get; init; }
    public double M33 { get; init; }

    public Matrix3x3Double(
        double m11, double m12, double m13,
        double m21, double m22, double m23,
        double m31, double m32, double m33)
    {
        this.M11 = m11; this.M12 = m12; this.M13 = m13;
        this.M21 = m21; this.M22 = m22; this.M23 = m23;
        this.M31 = m31; this.M32 = m32; this.M33 = m33;
    }

    public static Matrix3x3Double Identity => new(1, 0, 0, 0, 1, 0, 0, 0, 1);

    /// <summary>
    /// Each argument becomes a matrix row, so Transform returns the dot products of these rows with
    /// the vector.
    /// </summary>
    public static Matrix3x3Double FromRows(Vector3Double row1, Vector3Double row2, Vector3Double row3)
    {
        return new Matrix3x3Double(
            row1.X, row1.Y, row1.Z,
            row2.X, row2.Y, row2.Z,
            row3.X, row3.Y, row3.Z);
    }

    /// <summary>
    /// Each argument becomes a matrix column, so Transform of (1, 0, 0) returns column1 and
    /// Transform of (0, 1, 0) returns column2.
    /// </summary>
    public static Matrix3x3Double FromColumns(Vector3Double column1, Vector3Double column2, Vector3Double column3)
    {
        return new Matrix3x3Double(
            column1.X, column2.X, column3.X,
            column1.Y, column2.Y, column3.Y,
            column1.Z, column2.Z, column3.Z);
    }

    /// <summary>
    /// Scales each component on its own: Diagonal((2, 3, 4)).Transform((1, 1, 1)) is (2, 3, 4).
    /// </summary>
    public static Matrix3x3Double Diagonal(Vector3Double diagonal)
    {
        return new Matrix3x3Double(diagonal.X, 0, 0, 0, diagonal.Y, 0, 0, 0, diagonal.Z);
    }

    /// <summary>
    /// The element at the zero-based row and column.
    /// </summary>
    public double this[int row, int column]
    {
        get
        {
            // Any pair outside 0..2 throws, naming row when the row is out of range and otherwise
            // column.
            return (row, column) switch
            {
                (0, 0) => this.M11, (0, 1) => this.M12, (0, 2) => this.M13,
                (1, 0) => this.M21, (1, 1) => this.M22, (1, 2) => this.M23,
                (2, 0) => this.M31, (2, 1) => this.M32, (2, 2) => this.M33,
                _ => throw new ArgumentOutOfRangeException(row is < 0 or > 2 ? nameof(row) : nameof(column))
            };
        }
    }

    /// <summary>
    /// Cofactor expansion along the first row; it is 1 for Identity and 24 for Diagonal((2, 3, 4)).
    /// </summary>
    public double Determinant =>
        this.M11 * (this.M22 * this.M33 - this.M23 * this.M32)
        - this.M12 * (this.M21 * this.M33 - this.M23 * this.M31)
        + this.M13 * (this.M21 * this.M32 - this.M22 * this.M31);

    /// <summary>
    /// Whether the inverse is usable: the determinant is finite and not negligible against the
    /// size of the elements (a singular or nearly singular matrix is not).
    /// </summary>
    public bool IsWellConditioned
    {
        get
        {
            double det = this.Determinant;
            // Largest absolute element; i = 0..8 walks the elements as row i / 3, column i % 3.
            double scale = 0;
            for (int i = 0; i < 9; ++i)
            {
                scale = Math.Max(scale, Math.Abs(this[i / 3, i % 3]));
            }

            // The threshold grows with the cube of the largest element, as the determinant does,
            // so multiplying every element by k leaves the answer unchanged: Identity passes with
            // 1 > 1e-12, and so does Identity times 1e-5 (1e-15 > 1e-27). An all-zero matrix fails
            // on scale > 0, and a NaN determinant fails on IsFinite.
            return double.IsFinite(det) && scale > 0 && Math.Abs(det) > 1e-12 * scale * scale * scale;
        }
    }

    /// <summary>
    /// The inverse, by the adjugate over the determinant; a singular matrix gives infinities or NaNs.
    /// </summary>
    public Matrix3x3Double Inverse
    {
        get
        {
            // The determinant is not checked here; IsWellConditioned is the test for whether the
            // result can be used. Each element is the 2x2 cofactor of the transposed position
            // times 1 / det.
            double invDet = 1.0 / this.Determinant;
            return new Matrix3x3Double(
                (this.M22 * this.M33 - this.M23 * this.M32) * invDet,
                (this.M13 * this.M32 - this.M12 * this.M33) * invDet,
                (this.M12 * this.M23 - this.M13 * this.M22) * invDet,
                (this.M23 * this.M31 - this.M21 * this.M33) * invDet,
                (this.M11 * this.M33 - this.M13 * this.M31) * invDet,
                (this.M13 * this.M21 - this.M11 * this.M23) * invDet,
                (this.M21 * this.M32 - this.M22 * this.M31) * invDet,
                (this.M12 * this.M31 - this.M11 * this.M32) * invDet,
                (this.M11 * this.M22 - this.M12 * this.M21) * invDet);
        }
    }

    public Vector3Double Transform(Vector3Double vector)
    {
        return new Vector3Double(
            this.M11 * vector.X + this.M12 * vector.Y + this.M13 * vector.Z,
            this.M21 * vector.X + this.M22 * vector.Y + this.M23 * vector.Z,
            this.M31 * vector.X + this.M32 * vector.Y + this.M33 * vector.Z);
    }

    public static Matrix3x3Double operator *(Matrix3x3Double left, Matrix3x3Double right)
    {
        // Column j of the product is left applied to column j of right, so (left *
        // right).Transform(v) equals left.Transform(right.Transform(v)): right acts first.
        Vector3Double c1 = left.Transform(new Vector3Double(right.M11, right.M21, right.M31));
        Vector3Double c2 = left.Transform(new Vector3Double(right.M12, right.M22, right.M32));
        Vector3Double c3 = left.Transform(new Vector3Double(right.M13, right.M23, right.M33));
        return FromColumns(c1, c2, c3);
    }

    public bool Equals(Matrix3x3Double other)
    {
        // Exact comparison of all nine elements, so a matrix holding NaN is not equal even to
        // itself.
        return this.M11 == other.M11 && this.M12 == other.M12 && this.M13 == other.M13
            && this.M21 == other.M21 && this.M22 == other.M22 && this.M23 == other.M23
            && this.M31 == other.M31 && this.M32 == other.M32 && this.M33 == other.M33;
    }

    public override bool Equals(object? obj) => obj is Matrix3x3Double other && Equals(other);

    public override int GetHashCode()
    {
        // HashCode.Combine takes at most eight values, so the nine elements are hashed as three
        // row hashes, which are then combined.
        return HashCode.Combine(
            HashCode.Combine(this.M11, this.M12, this.M13),
            HashCode.Combine(this.M21, this.M22, this.M23),
            HashCode.Combine(this.M31, this.M32, this.M33));
    }

    public static bool operator ==(Matrix3x3Double left, Matrix3x3Double right) => left.Equals(right);

    public static bool operator !=(Matrix3x3Double left, Matrix3x3Double right) => !left.Equals(right);
}
