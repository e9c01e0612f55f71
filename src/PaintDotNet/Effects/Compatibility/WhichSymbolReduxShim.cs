using Mono.Cecil;
using Mono.Cecil.Cil;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime;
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
        {
        }

        /// <summary>
        /// All five checks must pass. A null assembly name or definition makes the version
        /// comparison or the string checks false, so such files are not shimmed.
        /// </summary>
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("WhichSymbolRedux.dll", StringComparison.OrdinalIgnoreCase) &&
                metadata.AssemblyName?.Version <= new Version(1, 0, 0, 0) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "WhichSymbolPlus by Sample Handle", StringComparison.OrdinalIgnoreCase) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Sample Author (aka Sample Handle)", StringComparison.OrdinalIgnoreCase) &&
                string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Font symbol renderer for Paint.NET", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the transformed raw assembly directly from the plugin path with a single
        /// transform, and loads it through the supplied context on each call.
        /// </summary>
        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly rawAssembly =
                new(
                    pluginAssemblyPath,
                    new IILTransform[]
                    {
                        new FixProcessStartMethodTransform()
                    });

            return loadContext.LoadFromRawAssembly(rawAssembly);
        }
    }
}
