/*
 * Declares a 4x4 matrix whose sixteen elements can each be read and written by name, plus an
 * indexer taking a row and a column.
 */
namespace PaintDotNet.Rendering;

/// <summary>A 4x4 matrix, elements named M(row)(column).</summary>
internal interface IMatrix4x4<T>
    : IMatrix<T>
    where T : struct
{
    T M11 { get; set; }
    T M12 { get; set; }
    T M13 { get; set; }
    T M14 { get; set; }
    T M21 { get; set; }
    T M22 { get; set; }
    T M23 { get; set; }
    T M24 { get; set; }
    T M31 { get; set; }
    T M32 { get; set; }
    T M33 { get; set; }
    T M34 { get; set; }
    T M41 { get; set; }
    T M42 { get; set; }
    T M43 { get; set; }
    T M44 { get; set; }

    T this[int row, int column] { get; set; }
}
