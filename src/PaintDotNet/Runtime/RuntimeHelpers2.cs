using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Runtime;

internal static class RuntimeHelpers2
{
    /// <summary>
    /// Runs the static constructors of the type and of each of its base classes (base first), so
    /// whatever they register is in place before the type is used.
    /// </summary>
    public static void RunClassHierarchyConstructors(Type type)
    {
        ArgumentNullException.ThrowIfNull(type);

        foreach (Type classType in TypeExtensions.GetClassHierarchy(type))
        {
            if (!classType.ContainsGenericParameters)
            {
                RuntimeHelpers.RunClassConstructor(classType.TypeHandle);
            }
        }
    }
}
