/*
 * Resolves a plugin's dependencies from the directory that contains the plugin file, and adds a
 * runtime AssemblyDependencyResolver only when the plugin ships with a deps.json.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace PaintDotNet.AppModel
{
    /// <summary>
    /// Assembly loader for plugins
    /// </summary>
    internal sealed class PluginDependencyResolver
        : PluginDirectoryDependencyResolver
    {
        /// <summary>
        /// The base receives the directory that contains the plugin file, for example "Plugins" for
        /// "Plugins\Foo.dll".
        /// </summary>
        public PluginDependencyResolver(string pluginAssemblyPath)
            : base(Path.GetDirectoryName(pluginAssemblyPath)!)
        {
            this.PluginAssemblyPath = pluginAssemblyPath;
        }

        public string PluginAssemblyPath { get; }

        protected override AssemblyDependencyResolver? TryCreateDependencyResolver()
        {
            // Without a deps.json no resolver is created, and null is returned.
            if (!AssemblyUtil.DoesAssemblyHaveDepsJson(this.PluginAssemblyPath))
            {
                return null;
            }

            using var _ = Systrace.BeginEvent($"new {nameof(AssemblyDependencyResolver)}({this.PluginAssemblyPath})");
            return new AssemblyDependencyResolver(this.PluginAssemblyPath);
        }
    }
}
