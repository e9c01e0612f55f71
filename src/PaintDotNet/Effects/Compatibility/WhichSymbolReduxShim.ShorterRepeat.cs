/*
 * Detects one old version of a font-symbol effect plugin by file name, version, title, company and
 * description, and loads it with its IL rewritten. During loading, the raw assembly passes through
 * FixProcessStartMethodTransform before the load context loads it.
 */
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class WhichSymbolReduxShim
        : EffectPluginCompatibilityShim
    {
        public WhichSymbolReduxShim()
            : base()
        {

        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // All five checks must match, and the string fields are compared case-insensitively. A
            // null assembly definition makes each string.Equals false, so the plugin is not
            // shimmed.
            if (metadata.AssemblyFileName.Equals("WhichSymbolRedux.dll", StringComparison.OrdinalIgnoreCase)
                && metadata.AssemblyName?.Version <= new Version(1, 0, 0, 0)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "WhichSymbolPlus by Sample Author", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Jane Doe (aka Sample Author)", StringComparison.OrdinalIgnoreCase)
                && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Font symbol renderer for Paint.NET", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // Applies the same Process.Start rewrite used for the Tortara assembly, but
            // without the cached loader.
            var rawAssembly = new ILTransformedRawAssembly(
                    pluginAssemblyPath,
                    new FixProcessStartMethodTransform());

            // The rewritten raw assembly is loaded through the given context rather than from the
            // file path.
            return loadContext.LoadFromRawAssembly(rawAssembly);
        }
    }
}
