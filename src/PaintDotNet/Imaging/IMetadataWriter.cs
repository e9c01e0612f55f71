/*
 * Extends IMetadataReader with editing of items by schema/ID or by index.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[NativeInterface<IWICMetadataWriter>]
[CustomImplementationAllowed]
public unsafe interface IMetadataWriter
    : IMetadataReader
{
    /// <summary>
    /// The bool result reports whether a matching item existed to remove.
    /// </summary>
    bool RemoveValue(object schema, object id);
    
    void RemoveValueByIndex(int index);
    
    void SetValue(object schema, object id, object value);
    
    void SetValueByIndex(int index, object schema, object id, object value);
}
