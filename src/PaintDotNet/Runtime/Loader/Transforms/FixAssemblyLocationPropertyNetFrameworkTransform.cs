using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces callvirt instance string [mscorlib]System.Reflection.Assembly::get_Location
/// with call string [PluginsCompat/*5.0.0.0*/]System.Reflection.AssemblyDetours/*class 50000006*/::GetLocation(class [mscorlib]System.Reflection.Assembly)
/// This is done because returning null (to avoid the security exception) breaks the plugins
/// </summary>
internal sealed class FixAssemblyLocationPropertyNetFrameworkTransform
    : IILTransform
{
    public IEnumerable<string> Transform(
        IEnumerable<string> ilLines)
    {
        CombinedILTransform trans = new CombinedILTransform();

        // The shim assembly is found from a type inside it. The detour target is AssemblyDetours,
        // which is assumed to live in that same assembly.
        Assembly aserv = typeof(PaintDotNet.Plugins.Compatibility.AssemblyServices).Assembly;
        string pluginsCompatName = aserv.GetName().Name!;
        Version pluginsCompatVersion = aserv.GetName().Version!;

        // Reference the PluginsCompat assembly
        AddAssemblyReferenceTransform addAssRefTrans = new AddAssemblyReferenceTransform(pluginsCompatName, pluginsCompatVersion);
        trans.Add(addAssRefTrans);

        // This handles add-ins built for .NET Framework, whose references name mscorlib.
        // FixAssemblyLocationPropertyTransform handles the System.Runtime form.
        DetourInstanceMethodToStaticMethodTransform detourTrans = new DetourInstanceMethodToStaticMethodTransform(
            "mscorlib",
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
