using System.Runtime.CompilerServices;

namespace System.Reflection;

/// <summary>
/// Where FixAssemblyLocationPropertyTransform points a plugin's reads of Assembly.Location. A plugin
/// whose image was patched is loaded from bytes, so its Location is empty and a plugin that looks
/// for files beside itself would look in the wrong place; the file the image was read from is
/// recorded when it is loaded (LoadContextExtensions.LoadFromRawAssembly) and given instead.
/// </summary>
internal static class AssemblyDetours
{
    private static readonly ConditionalWeakTable<Assembly, string> locations = new();

    public static string GetLocation(Assembly assembly)
    {
        ArgumentNullException.ThrowIfNull(assembly);

        if (locations.TryGetValue(assembly, out string? location))
        {
            return location;
        }

        return assembly.IsDynamic ? string.Empty : assembly.Location;
    }

    internal static void SetLocation(Assembly assembly, string location)
    {
        locations.AddOrUpdate(assembly, location);
    }
}
