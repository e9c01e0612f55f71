/*
 * Sets up an IL transform that adds a reference to the plugins compat assembly. It then redirects
 * static calls to Process.Start in the System assembly to ProcessDetours.StartWithShellExecute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces call class [System/*8.0.0.0*/]System.Diagnostics.Process/*class 02000008*/ [System/*8.0.0.0*/]System.Diagnostics.Process/*class 02000008*/::Start(class [System/*8.0.0.0*/]System.Diagnostics.ProcessStartInfo/*class 02000009*/)
/// with call class [System/*8.0.0.0*/]System.Diagnostics.Process [System/*8.0.0.0*/]System.Diagnostics.Process/*class 02000008*/ [PaintDotNet.Base/*5.2.9800.269*/]System.Diagnostics.ProcessDetours::StartWithShellExecute(class [System/*8.0.0.0*/]System.Diagnostics.ProcessStartInfo)
/// This is done because Process.Start does not handle URLs properly.
/// </summary>
internal sealed class FixProcessStartMethodTransform
    : IILTransform
{
    public IEnumerable<string> Transform(
        IEnumerable<string> ilLines)
    {
        CombinedILTransform trans = new CombinedILTransform();

        Assembly aserv = typeof(PaintDotNet.Plugins.Compatibility.AssemblyServices).Assembly;
        string pluginsCompatName = aserv.GetName().Name!;
        Version pluginsCompatVersion = aserv.GetName().Version!;

        // Reference the PluginsCompat assembly
        AddAssemblyReferenceTransform addAssRefTrans = new AddAssemblyReferenceTransform(pluginsCompatName, pluginsCompatVersion);
        trans.Add(addAssRefTrans);

        // The nine-argument constructor keeps the return type as Process from System, so only the
        // call target's assembly, class and method name change. The match never looks at
        // parameters, so any call line of this shape naming '::Start(' is rewritten. The
        // destination assembly is taken from ProcessDetours' own assembly.
        DetourStaticMethodToStaticMethodTransform detourTrans = new DetourStaticMethodToStaticMethodTransform(
            "System",
                typeof(System.Diagnostics.Process).FullName!,
                    "Start",
                "System",
                    typeof(System.Diagnostics.Process).FullName!,
                false,

            typeof(System.Diagnostics.ProcessDetours).Assembly.GetName().Name!,
                typeof(System.Diagnostics.ProcessDetours).FullName!,
                    "StartWithShellExecute");

        trans.Add(detourTrans);

        return trans.Transform(ilLines);
    }
}
