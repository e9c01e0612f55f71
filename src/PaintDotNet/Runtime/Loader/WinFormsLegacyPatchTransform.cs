/*
 * Builds an IL text transform that adds a reference to the assembly holding the legacy Windows
 * Forms menu types and repoints references to those types there, then runs it over the given
 * lines. The combined transform is rebuilt on each Transform call.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader
{
    internal sealed class WinFormsLegacyPatchTransform
        : IILTransform
    {
        private static readonly string[] typeNames =
        {
            "System.Windows.Forms.ContextMenu",
            "System.Windows.Forms.MainMenu",
            "System.Windows.Forms.Menu",
            "System.Windows.Forms.MenuItem",
            "System.Windows.Forms.MenuMerge",
        };

        public WinFormsLegacyPatchTransform()
        {
        }

        public IEnumerable<string> Transform(IEnumerable<string> lines)
        {
            CombinedILTransform tx = [];

            // The assembly name and version come from whichever assembly defines Menu at run time.
            var assembly = typeof(System.Windows.Forms.Menu).Assembly;
            var assemblyName = assembly.GetName().Name!;
            var assemblyVersion = assembly.GetName().Version!;

            tx.Add(new AddAssemblyReferenceTransform(assemblyName, assemblyVersion));

            foreach (var typeName in typeNames)
            {
                tx.Add(new ReplaceTypeReferenceTransform("System.Windows.Forms", typeName, assemblyName, typeName));
            }

            return tx.Transform(lines);
        }
    }
}
