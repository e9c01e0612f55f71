using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces callvirt instance string [System.Runtime]System.Reflection.Assembly::get_Location
/// with call string [PluginsCompat/*5.0.0.0*/]System.Reflection.AssemblyDetours/*class 50000006*/::GetLocation(class [System.Runtime]System.Reflection.Assembly)
/// This is done because returning null (to avoid the security exception) breaks the plugins
/// </summary>
internal sealed class FixAssemblyLocationPropertyTransform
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

        // This handles add-ins that reference System.Runtime. A listing that references mscorlib
        // needs the .NET Framework variant, because matching goes by the exact assembly name.
        DetourInstanceMethodToStaticMethodTransform detourTrans = new DetourInstanceMethodToStaticMethodTransform(
            "System.Runtime",
                typeof(Assembly).FullName!,
                    "get_Location",
                    "string",
            pluginsCompatName,
                typeof(AssemblyDetours).FullName!,
                    "GetLocation");

        trans.Add(detourTrans);

        return trans.Transform(ilLines);
    }
}
