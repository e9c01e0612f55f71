/*
 * Mutable 3×3 matrix of a struct element type, reachable through nine properties M11 through M33
 * or a [row, column] indexer.
 */
namespace PaintDotNet.Rendering
{
    internal interface IMatrix3x3<T> 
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

        T this[int row, int column] { get; set; }
    }
}
