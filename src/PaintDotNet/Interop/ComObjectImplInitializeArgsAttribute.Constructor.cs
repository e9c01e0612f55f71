using System;

namespace PaintDotNet.Interop;

// The positional form that CFxObjectRef.3.cs uses, [ComObjectImplInitializeArgs(typeof(object),
// typeof(bool), ...)]: the argument types in order. With no types it is the same as the named form
// ArgTypes = [...].
internal sealed partial class ComObjectImplInitializeArgsAttribute
{
    public ComObjectImplInitializeArgsAttribute(params Type[] argTypes)
    {
        this.ArgTypes = argTypes;
    }
}
