using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

// Members as forwarded by IPropertyBag2VarTypesProxy.cs.
public interface IPropertyBag2VarTypes
    : IObjectRef
{
    bool TryGetVarType(int index, out ushort varType);
}
