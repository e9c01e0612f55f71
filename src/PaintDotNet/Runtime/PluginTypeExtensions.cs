using System.Reflection;

namespace PaintDotNet.Runtime;

internal static class PluginTypeExtensions
{
    /// <summary>
    /// True when the type is marked [Obsolete]. Read from the attribute data, so it also works for
    /// types loaded into another load context, whose attribute types are not the program's.
    /// </summary>
    public static bool IsObsolete(this Type type)
    {
        ArgumentNullException.ThrowIfNull(type);
        foreach (CustomAttributeData attribute in type.GetCustomAttributesData())
        {
            if (attribute.AttributeType.FullName == typeof(ObsoleteAttribute).FullName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>True when the type can be assigned to at least one of the given types.</summary>
    public static bool IsAssignableToAny(this Type type, ReadOnlySpan<Type> targetTypes)
    {
        ArgumentNullException.ThrowIfNull(type);
        foreach (Type targetType in targetTypes)
        {
            if (type.IsAssignableTo(targetType))
            {
                return true;
            }
        }

        return false;
    }
}
