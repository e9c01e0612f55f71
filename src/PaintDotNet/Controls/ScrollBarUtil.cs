/*
 * Gives by-reference access to ScrollBar's private _value, _minimum and _maximum fields through
 * UnsafeAccessor, so writes go straight to a field and skip the property setters and any checks
 * they make.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal static class ScrollBarUtil
{
    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_value")]
    public static extern ref int ValueField(ScrollBar scrollBar);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_minimum")]
    public static extern ref int MinimumField(ScrollBar scrollBar);

    [UnsafeAccessor(UnsafeAccessorKind.Field, Name = "_maximum")]
    public static extern ref int MaximumField(ScrollBar scrollBar);
}
