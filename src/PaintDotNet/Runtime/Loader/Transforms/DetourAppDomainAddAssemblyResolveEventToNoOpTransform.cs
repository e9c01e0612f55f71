/*
 * Adds a reference to the plugins compat assembly, then rewrites each IL line that adds a handler
 * to AppDomain.AssemblyResolve in mscorlib into a static call to
 * AppDomainDetours.AddAssemblyResolveHandlerNoOp. Lines are rewritten one at a time as text, and
 * any line that does not match passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces callvirt instance void [mscorlib/*2.0.0.0*/]System.AppDomain/*class 50000003*/::add_AssemblyResolve(class [mscorlib/*2.0.0.0*/]System.ResolveEventHandler/*class 50000008*/)
/// with call void [PluginsCompat/*5.0.0.0*/]System.AppDomainDetours/*class 50000010*/::AddAssemblyResolveHandlerNoOp(class [mscorlib/*2.0.0.0*/]System.AppDomain,class [mscorlib/*2.0.0.0*/]System.ResolveEventHandler)
/// This is done because calls to AppDomain.AssemblyResolve are a SecurityException in .NET Core, but normally found in Effect plugin ctors
/// </summary>
internal sealed class DetourAppDomainAddAssemblyResolveEventToNoOpTransform
    : IILTransform
{
    /// <summary>
    /// Supplies the compat assembly's name both for the added reference and for the rewritten call
    /// target in FixEventAddCalls.
    /// </summary>
    private readonly Assembly pluginsCompatAssembly = typeof(PaintDotNet.Plugins.Compatibility.AssemblyServices).Assembly;

    public IEnumerable<string> Transform(
        IEnumerable<string> ilLines)
    {
        CombinedILTransform trans = new CombinedILTransform();

        string pluginsCompatName = this.pluginsCompatAssembly.GetName().Name!;
        Version pluginsCompatVersion = this.pluginsCompatAssembly.GetName().Version!;

        // Reference the PluginsCompat assembly
        AddAssemblyReferenceTransform addAssRefTrans = new AddAssemblyReferenceTransform(pluginsCompatName, pluginsCompatVersion);
        trans.Add(addAssRefTrans);

        // FixEventAddCalls is passed as a method group and registered after the assembly reference
        // transform.
        trans.Add(FixEventAddCalls);

        return trans.Transform(ilLines);
    }

    private IEnumerable<string> FixEventAddCalls(
        IEnumerable<string> ilLines)
    {
        foreach (string line in ilLines)
        {
            if (line.Contains("callvirt", StringComparison.OrdinalIgnoreCase) &&
                line.Contains("instance void [mscorlib/*", StringComparison.OrdinalIgnoreCase) &&
                line.Contains("]System.AppDomain/*", StringComparison.OrdinalIgnoreCase) &&
                line.Contains("::add_AssemblyResolve(", StringComparison.OrdinalIgnoreCase))
            {
                // The instance receiver already on the stack becomes the detour's first argument,
                // so an explicit AppDomain parameter is inserted before the handler type. The
                // AppDomain rename runs before that insertion, so the inserted
                // '[mscorlib]System.AppDomain' keeps its name, and the version comment after the
                // assembly name is carried over to the new assembly.
                string newLine = line
                    .Replace("callvirt", "call", StringComparison.OrdinalIgnoreCase)
                    .Replace("instance void [mscorlib", "void [" + this.pluginsCompatAssembly.GetName().Name, StringComparison.OrdinalIgnoreCase)
                    .Replace("]System.AppDomain", "]" + typeof(AppDomainDetours).FullName, StringComparison.OrdinalIgnoreCase)
                    .Replace("::add_AssemblyResolve(", "::AddAssemblyResolveHandlerNoOp(class [mscorlib]System.AppDomain, ", StringComparison.OrdinalIgnoreCase);

                yield return newLine;
            }
            else
            {
                yield return line;
            }
        }
    }
}
