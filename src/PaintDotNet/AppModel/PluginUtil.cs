/*
 * Scans plugin folders and assemblies to find those that declare plugin types.
 * EnumeratePluginFilePaths lazily walks a directory tree and yields candidate managed DLL paths,
 * and it swallows non-critical I/O errors. Each path can then go to DoesAssemblyContainPlugins,
 * which loads the assembly into a metadata load context and reloads the requested base types into
 * that same context. It then reports whether any type in the assembly derives from or implements
 * one of those base types. GetTypesFromAssembly returns whatever types load even when some fail,
 * and can report the loader errors.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.IO;
using PaintDotNet.Runtime;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PaintDotNet.AppModel
{
    internal static class PluginUtil
    {
        public static bool DoesAssemblyContainPlugins(IPluginLoader pluginLoader, string pluginAssemblyPath, ImmutableArray<Type> pluginBaseTypes, bool allowSharedMetadataLoadContext)
        {
            // The metadata context is either the shared one for the assembly's directory or a new
            // one for this path alone; only a context created here is disposed below.
            IMetadataLoadContext loadContext = allowSharedMetadataLoadContext
                ? pluginLoader.GetSharedMetadataLoadContext(Path.GetDirectoryName(pluginAssemblyPath))
                : pluginLoader.CreateMetadataLoadContext(pluginAssemblyPath);

            bool result = DoesAssemblyContainPlugins(loadContext, pluginLoader, pluginAssemblyPath, pluginBaseTypes);

            if (!allowSharedMetadataLoadContext)
            {
                loadContext.Dispose();
            }

            return result;
        }

        public static bool DoesAssemblyContainPlugins(
            IMetadataLoadContext loadContext,
            IPluginLoader pluginLoader,
            string pluginAssemblyPath,
            ImmutableArray<Type> pluginBaseTypes)
        {
            Assembly pluginAssembly = pluginLoader.Load(loadContext, pluginAssemblyPath);
            return DoesAssemblyContainPlugins(loadContext, pluginAssembly, pluginBaseTypes);
        }

        public static bool DoesAssemblyContainPlugins(IMetadataLoadContext loadContext, Assembly pluginAssembly, ImmutableArray<Type> pluginBaseTypes)
        {
            using var trace = Systrace.BeginEvent($"{nameof(DoesAssemblyContainPlugins)}({pluginAssembly.GetAssemblyLocation()}");

            // Each requested base type is re-resolved by assembly name and full name inside
            // loadContext, because the candidate types below belong to that context and
            // IsAssignableFrom compares types within it.
            var loadedPluginBaseTypes = new List<Type>(pluginBaseTypes.Length);
            foreach (var type in pluginBaseTypes)
            {
                var loadedType = loadContext.LoadFromAssemblyName(type.Assembly.GetName()).GetType(type.FullName!, true);
                if (loadedType is null)
                {
                    throw new InternalErrorException($"Could not load {type.FullName} into metadata context");
                }

                loadedPluginBaseTypes.Add(loadedType);
            }

            // Load errors are not reported here, so a partly broken assembly still has its
            // loadable types checked without raising plugin errors.
            foreach (var t in GetTypesFromAssembly(pluginAssembly, false))
            {
                if (t.IsAbstract && !t.IsObsolete())
                {
                    continue;
                }

                foreach (var pluginBaseType in loadedPluginBaseTypes)
                {
                    try
                    {
                        // The method returns on the first match: with two base types, a type
                        // implementing the second one returns true without any later types being
                        // looked at.
                        if (pluginBaseType.IsAssignableFrom(t))
                        {
                            return true;
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        // This assembly references something that can't be found.
                        // Just ignore it.
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// On ReflectionTypeLoadException the types that did load are kept and the null entries for
        /// failed ones are dropped, so the result can be shorter than the assembly's type list but
        /// holds no nulls.
        /// </summary>
        public static Type[] GetTypesFromAssembly(Assembly assembly, bool reportErrors = true)
        {
            Type[] types;

            try
            {
                using (var trace = Systrace.BeginEvent($"Assembly::GetTypes()"))
                {
                    types = assembly.GetTypes();
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.WhereNotNull().ToArray();

                if (reportErrors)
                {
                    // When reportErrors is set, each non-null loader exception becomes a separate
                    // plugin load error against this assembly.
                    foreach (Exception exception in ex.LoaderExceptions.WhereNotNull())
                    {
                        PluginErrorService.Instance.ReportPluginLoadError(new PluginErrorInfo(PluginType.Effect, assembly, null, exception));
                    }
                }
            }

            return types;
        }

        /// <summary>
        /// As an iterator, nothing runs until the first MoveNext, and the trace event then spans
        /// the whole enumeration.
        /// </summary>
        public static IEnumerable<string> EnumeratePluginFilePaths(string dirPath, string searchPattern)
        {
            using var trace = Systrace.BeginEvent($"{nameof(EnumeratePluginFilePaths)}('{dirPath}', '{searchPattern}')");

            IEnumerable<string>? pluginFilePaths = null;
            // A non-critical failure to start enumerating leaves pluginFilePaths null, so the
            // method yields nothing instead of throwing.
            try
            {
                pluginFilePaths = DirectoryUtil.EnumerateFiles(dirPath, searchPattern, SearchOption.AllDirectories);
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
            }

            if (pluginFilePaths is not null)
            {
                using (IEnumerator<string> enumerator = pluginFilePaths.GetEnumerator())
                {
                    while (true)
                    {
                        bool hasNext;
                        // MoveNext is guarded separately because recursive enumeration can fail
                        // partway through, for example on an inaccessible subfolder; such a
                        // failure ends the walk and keeps the paths already yielded.
                        try
                        {
                            hasNext = enumerator.MoveNext();
                        }
                        catch (Exception ex) when (!ex.IsCriticalException())
                        {
                            hasNext = false;
                        }

                        if (!hasNext)
                        {
                            break;
                        }

                        string filePath = enumerator.Current;
                        string fileName = Path.GetFileName(filePath);

                        // Skip any assembly that starts with PaintDotNet.
                        if (!fileName.StartsWith("PaintDotNet.", StringComparison.OrdinalIgnoreCase) && AssemblyUtil.IsManagedDll(filePath))
                        {
                            yield return filePath;
                        }
                    }
                }
            }
        }
    }
}
