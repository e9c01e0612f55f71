/*
 * Two property keys, Table at 0 and AlphaMode at 1, numbered by declaration order.
 */
namespace PaintDotNet.Direct2D1;

public enum LookupTable3DProperty
{
    Table,
    AlphaMode,
}
