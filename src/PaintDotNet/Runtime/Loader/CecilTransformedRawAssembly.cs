/*
 * Produces an assembly's bytes by reading the file with Mono.Cecil, letting a subclass rewrite the
 * definition, and writing the result to memory.
 */
using Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using System;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;

namespace PaintDotNet.Runtime.Loader;

internal abstract class CecilTransformedRawAssembly
    : PatchedRawAssembly
{
    protected abstract void TransformAssemblyDefinition(AssemblyDefinition assemblyDef);

    public CecilTransformedRawAssembly(string assemblyPath)
        : base(assemblyPath)
    {
    }

    protected sealed override byte[] OnCreateRawAssembly()
    {
        AssemblyDefinition assemblyDef = AssemblyDefinition.ReadAssembly(this.AssemblyPath);
        this.TransformAssemblyDefinition(assemblyDef);

        MemoryStream ms = new MemoryStream();
        assemblyDef.Write(ms);

        // GetBuffer returns the stream's whole internal buffer, which can be longer than the data
        // written. For example, a 65536-byte buffer holding 40000 bytes is trimmed to 40000. The
        // checked cast throws if the length exceeds int.MaxValue.
        byte[] data = ms.GetBuffer();
        Array.Resize(ref data, checked((int)ms.Length));
        return data;
    }
}
