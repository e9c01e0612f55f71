using PaintDotNet.Collections;

namespace PaintDotNet;

/// <summary>
/// value.GetBoxed(): the value as an object for the property systems that store values as objects,
/// taken from the shared boxes of BooleanUtil, DoubleUtil, Int32Util and EnumUtil where they have
/// one, so that setting a property to a common value does not allocate.
/// </summary>
internal static class BoxedValueExtensions
{
    public static object GetBoxed(this bool value) => BooleanUtil.GetBoxed(value);

    public static object GetBoxed(this double value) => DoubleUtil.GetBoxed(value);

    public static object GetBoxed(this int value) => Int32Util.GetBoxed(value);

    public static object GetBoxed<TEnum>(this TEnum value)
        where TEnum : struct, Enum
    {
        return EnumUtil.GetBoxed(value);
    }

    // value.Box(): the older name of GetBoxed, as some callers still write it.

    public static object Box(this bool value) => value.GetBoxed();

    public static object Box(this double value) => value.GetBoxed();

    public static object Box(this int value) => value.GetBoxed();

    public static object Box<TEnum>(this TEnum value)
        where TEnum : struct, Enum
    {
        return value.GetBoxed();
    }

    // value.Boxed(): another older name of GetBoxed, as FrameworkElement writes it.

    public static object Boxed(this bool value) => value.GetBoxed();

    public static object Boxed(this double value) => value.GetBoxed();
}
