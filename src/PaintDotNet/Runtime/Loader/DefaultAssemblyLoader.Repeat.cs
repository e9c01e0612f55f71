/*
 * A single shared loader that refuses assembly references whose simple name is on a fixed ban
 * list, matched ignoring case. Any other reference is loaded by path through the supplied load
 * context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader
{
    internal sealed class DefaultAssemblyLoader
        : IAssemblyLoader
    {
        private static readonly IReadOnlySet<string> bannedAssemblyNames = new HashSet<string>(
        [
            "System.Runtime.Serialization.Formatters",
        ],
        StringComparer.OrdinalIgnoreCase);

        public static IAssemblyLoader Instance { get; } = new DefaultAssemblyLoader();

        public bool CanLoad(AssemblyName assemblyName)
        {
            string? simpleAssemblyName = assemblyName.Name;
            if (simpleAssemblyName is not null && bannedAssemblyNames.Contains(simpleAssemblyName))
            {
                // A banned name throws instead of returning false, so callers get a
                // FileLoadException; a null name skips the check and is allowed.
                throw new FileLoadException($"This assembly reference is banned: '{simpleAssemblyName}'");
            }

            return true;
        }

        public Assembly Load(ILoadContext loadContext, AssemblyName assemblyName, string assemblyPath)
        {
            return loadContext.LoadFromAssemblyPath(assemblyPath);
        }

        private DefaultAssemblyLoader()
        {
        }
    }
}
