namespace PaintDotNet.Rendering
{
    internal static partial class Matrix3x2DoubleExtensions
    {
        extension(Matrix3x2Double matrix)
        {
            /// <summary>
            /// True when the matrix keeps edges parallel to the axes, so an axis-aligned rectangle
            /// stays one: scaling, flipping, translation and rotations by multiples of 90 degrees
            /// (either both off-diagonal terms are zero, or both diagonal terms are).
            /// </summary>
            public bool IsRectilinear =>
                (matrix.M12 == 0 && matrix.M21 == 0)
                || (matrix.M11 == 0 && matrix.M22 == 0);
        }
    }
}
