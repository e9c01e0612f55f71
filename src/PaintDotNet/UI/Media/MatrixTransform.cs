/*
 * Describes a transform given directly by a 3×2 affine matrix, stored as a dependency property
 * that defaults to the identity.
 */
using System.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

public sealed class MatrixTransform : Transform
{
    public static readonly DependencyProperty MatrixProperty =
        DependencyProperty.Register(
            nameof(Matrix),
            typeof(Matrix3x2Double),
            typeof(MatrixTransform),
            new PropertyMetadata(Matrix3x2Double.BoxedIdentity));

    public MatrixTransform()
    {
    }

    public MatrixTransform(in Matrix3x2Double matrix)
    {
        this.Matrix = matrix;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new MatrixTransform();
    }

    public override bool IsIdentity
    {
        get
        {
            // Read from the matrix itself, so setting Matrix to the identity makes the transform
            // report IsIdentity.
            return this.Matrix.IsIdentity;
        }
    }

    public override Matrix3x2Double Value
    {
        get
        {
            // The stored matrix itself, with nothing composed onto it.
            return this.Matrix;
        }
    }

    public Matrix3x2Double Matrix
    {
        get
        {
            return (Matrix3x2Double)GetValue(MatrixProperty).NotNull();
        }
        set
        {
            this.SetValue(MatrixProperty, value);
        }
    }
}
