/*
 * Declares a property bag that is read and written either by index or by name. Object references
 * go through typed accessors, while value types go through raw-pointer accessors, and one index
 * can nest a further bag of sub-properties.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("483473d7-cd46-4f9d-9d3a-3112aa80159d")]
    [PreferDerivedInterface(typeof(IEffect))]
    public interface IProperties
        : IObjectRef
    {
        int PropertyCount { get; }

        IProperties? TryGetSubProperties(int index);

        string? TryGetPropertyName(int index);

        int TryGetPropertyIndex(string name);

        PropertyType GetPropertyType(int index);

        int GetValueSize(int index);

        IObjectRef GetValueRef(int index, PropertyType type, Type interfaceType);

        IObjectRef GetValueRefByName(string name, PropertyType type, Type interfaceType);

        /// <summary>
        /// The caller owns pData, and it must hold at least dataSize bytes; GetValueSize gives the
        /// size for an index, so a Vector2Float property needs 8 bytes.
        /// </summary>
        unsafe void UnsafeGetValue(int index, PropertyType type, void* pData, int dataSize);

        unsafe void UnsafeGetValueByName(string name, PropertyType type, void* pData, int dataSize);

        void SetValueRef(int index, PropertyType type, IObjectRef valueRef);

        void SetValueRefByName(string name, PropertyType type, IObjectRef valueRef);

        /// <summary>
        /// Writes dataSize bytes read from pData; the type argument must match the PropertyType
        /// that GetPropertyType reports for that index.
        /// </summary>
        unsafe void UnsafeSetValue(int index, PropertyType type, void* pData, int dataSize);

        unsafe void UnsafeSetValueByName(string name, PropertyType type, void* pData, int dataSize);
    }
}
