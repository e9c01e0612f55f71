/*
 * Extends Stack<T> with an emptiness test by count and a push of many items at once.
 */
namespace PaintDotNet.Collections;

internal static class StackExtensions
{
    public static bool Any<T>(this Stack<T> stack)
    {
        return stack.Count > 0;
    }

    public static void PushRange<T>(this Stack<T> stack, IEnumerable<T> items)
    {
        // Items are pushed in enumeration order, so the last item of the sequence ends up on top.
        foreach (var item in items)
        {
            stack.Push(item);
        }
    }
}
