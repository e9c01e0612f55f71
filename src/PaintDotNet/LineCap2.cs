/*
 * Lists four line-end styles; values are implicit, so Flat is 0 and Rounded is 3.
 */
namespace PaintDotNet
{
    internal enum LineCap2
    {
        Flat,

        Arrow,

        ArrowFilled,

        Rounded
    }
}
