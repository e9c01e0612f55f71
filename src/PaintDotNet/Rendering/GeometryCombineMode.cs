/*
 * Four geometry combine modes. With no explicit values, Union is 0 and Exclude is 3.
 */
namespace PaintDotNet.Rendering
{
    public enum GeometryCombineMode
    {
        Union,
        Intersect,
        Xor,
        Exclude,
    }
}
