using PaintDotNet.Plugins.Compatibility;
using PaintDotNet.Runtime.Loader.Transforms;
using PaintDotNet.Runtime.Loader;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class SBCommonAssemblyLoader
        : CachedRawAssemblyLoader
    {
        public static IAssemblyLoader Instance { get; } = new SBCommonAssemblyLoader();

        private SBCommonAssemblyLoader()
        {
        }

        public override bool CanLoad(AssemblyName assemblyName)
        {
            return
                assemblyName.Name is not null
                && assemblyName.Name.Equals("SBCommon", StringComparison.OrdinalIgnoreCase)
                && assemblyName.Version <= new Version(3, 0, 0, 0);
        }

        protected override RawAssembly CreateRawAssembly(string assemblyPath)
        {
            // Both the redirect and the detour name the assembly that defines AssemblyServices as
            // the home of NumericUpDownWithContextMenu, so that type must live there.
            return new ILTransformedRawAssembly(assemblyPath,
                new WinFormsLegacyPatchTransform(),

                // References to NumericUpDown are redirected to NumericUpDownWithContextMenu.
                new ReplaceTypeReferenceTransform(
                    "System.Windows.Forms",
                    typeof(NumericUpDown).FullName!,
                    typeof(AssemblyServices).Assembly.GetName().Name!,
                    typeof(NumericUpDownWithContextMenu).FullName!),

                // Detour Control.set_ContextMenu to NumericUpDownWithContextMenu.set_ContextMenu.
                new DetourInstanceMethodToInstanceMethodTransform(
                    "System.Windows.Forms",
                    typeof(Control).FullName!,
                    "set_ContextMenu",
                    "void",
                    typeof(AssemblyServices).Assembly.GetName().Name!,
                    typeof(NumericUpDownWithContextMenu).FullName!,
                    "set_ContextMenu"
                    )
                );
        }
    }
}
