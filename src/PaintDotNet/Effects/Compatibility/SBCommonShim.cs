using PaintDotNet.Plugins.Compatibility;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Runtime.Loader;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility
{
    /// <summary>
    /// Ensures compatibility with the built-in "Eeek!", "Hard drop", and "Kitty" plugins (SBCommon.dll).
    /// </summary>
    /// <remarks>
    /// As of v5.0, in-process plugin model no longer supports assemblies
    /// that had a reference to System.Windows.Forms (System.Windows.Forms.dll)
    /// loaded (more accurately: if the assembly has a .NET reference to that file).
    ///
    /// There are two things that Paint.NET was doing before v5 that made this possible:
    /// 1) WinFormsCompatibility.Init() was called ahead of assembly load to create an anchor
    /// 2) Assemblies were loaded in the same default load context as System.Windows.Forms
    ///
    /// <para>
    /// These things are no longer done. This shim is here to bring compatibility back.
    /// </para>
    /// </remarks>
    internal sealed class SBCommonShim
        : EffectPluginCompatibilityShim
    {
        /// <summary>
        /// Uses the same rule as the SBCommon loader, so the shim and the loader agree on which
        /// assemblies they handle.
        /// </summary>
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            // Without an assembly name there is nothing to match, so no shimming.
            if (metadata.AssemblyName is not null)
            {
                return SBCommonAssemblyLoader.Instance.CanLoad(metadata.AssemblyName);
            }

            return false;
        }
    }
}
