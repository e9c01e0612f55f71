/*
 * Mutable 4×3 matrix of a struct element type: four rows of three, exposed as twelve properties
 * M11 through M43 plus a [row, column] indexer.
 */
namespace PaintDotNet.Rendering
{
    internal interface IMatrix4x3<T> 
        : IMatrix<T>
        where T : struct
    {
        T M11 { get; set; }
        T M12 { get; set; }
        T M13 { get; set; }

        T M21 { get; set; }
        T M22 { get; set; }
        T M23 { get; set; }

        T M31 { get; set; }
        T M32 { get; set; }
        T M33 { get; set; }

        T M41 { get; set; }
        T M42 { get; set; }
        T M43 { get; set; }

        T this[int row, int column] { get; set; }
    }
}
