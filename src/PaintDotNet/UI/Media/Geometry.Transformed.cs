using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

partial class Geometry
{
    /// <summary>
    /// This geometry mapped through the matrix. The identity, and the empty and infinite geometries
    /// (which an affine map leaves as they are), return this geometry itself; otherwise a new
    /// TransformedGeometry over it.
    /// </summary>
    public Geometry GetTransformedGeometry(Matrix3x2Double matrix)
    {
        if (matrix.IsIdentity || this.IsEmpty || this.IsInfinite)
        {
            return this;
        }

        return new TransformedGeometry(this, new MatrixTransform(matrix));
    }
}
