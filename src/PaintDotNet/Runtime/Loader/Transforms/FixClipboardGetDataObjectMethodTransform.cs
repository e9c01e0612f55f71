using System;
using System.Collections.Generic;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// Replaces call [System.Windows.Forms/*2.0.0.0*/]System.Windows.Forms.Clipboard::GetDataObject()
/// with call class [System.Windows.Forms/*2.0.0.0*/]System.Windows.Forms.IDataObject/*class 50000010*/ [PaintDotNet.Clipboard/*5.0.0.0*/]PaintDotNet.Clipboard.ClipboardDetours/*class 50000080*/::GetDataObject()
/// This is done because GetDataObject returns an RCW that may be a bad pointer and causes a crash.
/// </summary>
internal sealed class FixClipboardGetDataObjectMethodTransform
    : IILTransform
{
    public IEnumerable<string> Transform(
        IEnumerable<string> ilLines)
    {
        CombinedILTransform trans = new CombinedILTransform();

        // The reference is built from the assembly that holds ClipboardDetours, because the
        // rewritten call names that assembly.
        Assembly assembly = typeof(PaintDotNet.Clipboard.ClipboardDetours).Assembly;
        string compatName = assembly.GetName().Name!;
        Version compatVersion = assembly.GetName().Version!;

        // Reference the PaintDotNet.Clipboard assembly
        AddAssemblyReferenceTransform addAssemblyTransform = new AddAssemblyReferenceTransform(compatName, compatVersion);
        trans.Add(addAssemblyTransform);

        // IDataObject is a reference type, so false is passed and no "valuetype " prefix is
        // searched for. The old return type is kept because the detour returns the same interface.
        DetourStaticMethodToStaticMethodTransform detourTrans = new DetourStaticMethodToStaticMethodTransform(
            "System.Windows.Forms",
                typeof(System.Windows.Forms.Clipboard).FullName!,
                    "GetDataObject",
                "System.Windows.Forms",
                    typeof(System.Windows.Forms.IDataObject).FullName!, // "IDataObject"
                false,

            compatName,
                typeof(PaintDotNet.Clipboard.ClipboardDetours).FullName!,
                    "GetDataObject");

        trans.Add(detourTrans);

        return trans.Transform(ilLines);
    }
}
