using System;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A transform with its inverse worked out once: the transformed-content renderers map each
    /// destination pixel back into the source through the inverse, many times per tile. The matrix
    /// must have an inverse. Equality compares the matrix alone (the inverse follows from it).
    /// </summary>
    internal readonly struct Matrix3x2DoubleHelper
        : IEquatable<Matrix3x2DoubleHelper>
    {
        public Matrix3x2Double Matrix { get; }

        public Matrix3x2Double Inverse { get; }

        public Matrix3x2DoubleHelper(Matrix3x2Double matrix)
        {
            if (!matrix.HasInverse)
            {
                throw new ArgumentException("The matrix has no inverse", nameof(matrix));
            }

            this.Matrix = matrix;
            this.Inverse = matrix.Inverse;
        }

        public bool Equals(Matrix3x2DoubleHelper other) => this.Matrix == other.Matrix;

        public override bool Equals(object? obj) => obj is Matrix3x2DoubleHelper other && Equals(other);

        public override int GetHashCode() => this.Matrix.GetHashCode();

        public static bool operator ==(Matrix3x2DoubleHelper a, Matrix3x2DoubleHelper b) => a.Equals(b);

        public static bool operator !=(Matrix3x2DoubleHelper a, Matrix3x2DoubleHelper b) => !a.Equals(b);
    }
}
