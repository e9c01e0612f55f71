namespace PaintDotNet;

public static class EnumExtensions
{
    /// <summary>
    /// The exception for an enum value that the caller does not handle (a value outside the enum, or
    /// one its switch has no case for), naming the value, its enum type and the parameter; for
    /// <c>throw value.InvalidEnumArgumentException(nameof(value))</c>.
    /// </summary>
    public static InvalidEnumArgumentException InvalidEnumArgumentException<TEnum>(this TEnum value, string? paramName = null)
        where TEnum : struct, Enum
    {
        return ExceptionUtil.InvalidEnumArgumentException(value, paramName);
    }

    /// <summary>
    /// The same exception as InvalidEnumArgumentException, under the name the effect options use.
    /// </summary>
    public static InvalidEnumArgumentException ToInvalidEnumArgumentException<TEnum>(this TEnum value, string? paramName = null)
        where TEnum : struct, Enum
    {
        return ExceptionUtil.InvalidEnumArgumentException(value, paramName);
    }
}
