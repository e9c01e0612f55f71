/*
 * Builds a combined IL transform that adds a reference to the plugins compat assembly. It then
 * redirects static calls to PdnSynchronizationContext.get_Instance in PaintDotNet.Base to a
 * get_Instance on PdnSynchronizationContextDetours, and retypes the call's result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces call class [PaintDotNet.Base/*5.0.0.0*/]PaintDotNet.Threading.PdnSynchronizationContext/*class 50000130*/ PaintDotNet.Threading.PdnSynchronizationContext/*class 50000130*/::get_Instance()
/// with call class [mscorlib]System.Threading.SynchronizationContext/*class 50000009*/ [PdnCompat/*5.0.0.0*/]PaintDotNet.Threading.PdnSynchronizationContextDetours/*class 50000140*/::get_Instance()
/// This is done because POST to the WPF ContextThread throws an exception when the IL is from within an external, unsigned assembly.
/// </summary>
internal sealed class FixPdnSynchronizationContextInstancePropertyTransform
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

        // The destination assembly name is read from the detour type itself rather than from the
        // compat assembly referenced above.
        string destAssemblyName = typeof(PaintDotNet.Threading.PdnSynchronizationContextDetours).Assembly.GetName().Name!;
        // This uses the eleven-argument constructor so the call's return type is rewritten too.
        // PdnSynchronizationContext from PaintDotNet.Base becomes SynchronizationContext from
        // mscorlib, written as a class type because isReturnValueType is false.
        DetourStaticMethodToStaticMethodTransform detourTrans = new DetourStaticMethodToStaticMethodTransform(
            "PaintDotNet.Base",
                typeof(PaintDotNet.Threading.PdnSynchronizationContext).FullName!,
                    "get_Instance",
                "PaintDotNet.Base",
                   typeof(PaintDotNet.Threading.PdnSynchronizationContext).FullName!,
                false,

             destAssemblyName,
                typeof(PaintDotNet.Threading.PdnSynchronizationContextDetours).FullName!,
                    "get_Instance",
                "mscorlib",
                    typeof(SynchronizationContext).FullName!);

        trans.Add(detourTrans);

        return trans.Transform(ilLines);
    }
}
