/*
 * Redirects the legacy WinForms menu types from System.Windows.Forms to the assembly that defines
 * Menu at run time, by adding a reference to that assembly and chaining one type replacement per
 * listed type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

internal sealed class WinFormsLegacyPatchTransform
    : IILTransform
{
    private static readonly string[] typeNames =
    [
        "System.Windows.Forms.ContextMenu",
        "System.Windows.Forms.MainMenu",
        "System.Windows.Forms.Menu",
        "System.Windows.Forms.MenuItem",
        "System.Windows.Forms.MenuMerge",
    ];

    public WinFormsLegacyPatchTransform()
    {
    }

    public IEnumerable<string> Transform(IEnumerable<string> lines)
    {
        var combinedTransform = new CombinedILTransform();
        // Name and version are read from the loaded assembly, so the added reference matches the
        // one this process actually uses.
        Assembly assembly = typeof(System.Windows.Forms.Menu).Assembly;
        string assemblyName = assembly.GetName().Name!;
        Version assemblyVersion = assembly.GetName().Version!;
        combinedTransform.Add(new AddAssemblyReferenceTransform(assemblyName, assemblyVersion));

        foreach (string typeName in typeNames)
        {
            // Type names stay the same; only the assembly part of each reference changes.
            combinedTransform.Add(new ReplaceTypeReferenceTransform("System.Windows.Forms", typeName, assemblyName, typeName));
        }

        return combinedTransform.Transform(lines);
    }
}
