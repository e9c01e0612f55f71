using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces calls to the GetBufferSize property of Imaging.IBitmapLock with
/// calls to a static BitmapLockDetours method. This is done because
/// the return type was changed from ulong to uint, breaking binary compatibility.
/// 
/// This will take all instances of callvirt instance uint64 [PaintDotNet.Base]PaintDotNet.Imaging.IBitmapLock::get_BufferSize
/// 
/// and turn them into call uint32 [PluginsCompat]PaintDotNet.Imaging.BitmapLockDetours::GetBufferSizeUInt32(IBitmapLock)
/// </summary>
/// <remarks>
/// Binary compatibility with version 4.3+ is no longer a goal, so this is now entirely obsolete. 
/// However, we'll keep it around just in case some binary legacy plugins are still found.
/// </remarks>
internal sealed class BitmapLockBufferSizeUInt64ToUInt32Transform
    : IILTransform
{
    /// <summary>
    /// The shim assembly is looked up from a type it contains, so its name and version always match
    /// the one actually loaded in this process.
    /// </summary>
    private readonly Assembly pluginsCompatAssembly = typeof(PaintDotNet.Plugins.Compatibility.AssemblyServices).Assembly;

    public IEnumerable<string> Transform(
        IEnumerable<string> ilLines)
    {
        // Sub-transforms run in the order they are added, and each one sees the lines produced by
        // the one before it.
        CombinedILTransform trans = new CombinedILTransform();

        // Name and Version are taken on trust as non-null here; a dynamic or unnamed assembly
        // would break the reference that gets emitted.
        string pluginsCompatName = this.pluginsCompatAssembly.GetName().Name!;
        Version pluginsCompatVersion = this.pluginsCompatAssembly.GetName().Version!;

        // Reference the PluginsCompat assembly
        AddAssemblyReferenceTransform addAssRefTrans = new AddAssemblyReferenceTransform(pluginsCompatName, pluginsCompatVersion);
        trans.Add(addAssRefTrans);

        // The Assembly.Location detour is bundled in here, so any add-in that needs the
        // buffer-size fix also has its Location calls rewritten.
        FixAssemblyLocationPropertyTransform trans3 = new FixAssemblyLocationPropertyTransform();
        trans.Add(trans3);

        // Detour:
        //   From: callvirt instance uint64 [PaintDotNet.Base]PaintDotNet.Imaging.IBitmapLock::get_BufferSize()
        //   To:   call     uint32 [PluginsCompat]PaintDotNet.Imaging.BitmapLockDetours::GetBufferSizeUInt32(IBitmapLock)
        DetourInstanceMethodToStaticMethodTransform trans2 = new DetourInstanceMethodToStaticMethodTransform(
            typeof(IBitmapLock).Assembly.GetName().Name!,
                typeof(IBitmapLock).FullName!,
                    "get_BufferSize",
                    "uint32",
                pluginsCompatName,
                    typeof(BitmapLockDetours).FullName!,
                        "GetBufferSizeUInt32");

        // The detoured call keeps returning uint32, so the stack type the caller expects matches
        // the new return type of the property.
        trans.Add(trans2);

        return trans.Transform(ilLines);
    }
}
