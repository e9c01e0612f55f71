using System;
using System.Globalization;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The XML forms that EffectRegistrationInfo writes into a custom effect's registration: the
/// name of a property type, and the text of a default, minimum or maximum value.
/// </summary>
internal static class EffectPropertyUtil
{
    public static string GetXmlTypeString(DeviceEffectPropertyType type)
    {
        switch (type)
        {
            case DeviceEffectPropertyType.String: return "string";
            case DeviceEffectPropertyType.Boolean: return "bool";
            case DeviceEffectPropertyType.UInt32: return "uint32";
            case DeviceEffectPropertyType.Int32: return "int32";
            case DeviceEffectPropertyType.Float: return "float";
            case DeviceEffectPropertyType.Vector2: return "vector2";
            case DeviceEffectPropertyType.Vector3: return "vector3";
            case DeviceEffectPropertyType.Vector4: return "vector4";
            case DeviceEffectPropertyType.Matrix3X2: return "matrix3x2";
            case DeviceEffectPropertyType.Matrix4X3: return "matrix4x3";
            case DeviceEffectPropertyType.Matrix4X4: return "matrix4x4";
            case DeviceEffectPropertyType.Matrix5X4: return "matrix5x4";
            case DeviceEffectPropertyType.Blob: return "blob";
            // Object references are named "iunknown" in the XML, not after the .NET interface.
            case DeviceEffectPropertyType.IObjectRef: return "iunknown";
            case DeviceEffectPropertyType.ColorContext: return "colorcontext";
            case DeviceEffectPropertyType.ClassID: return "clsid";
            case DeviceEffectPropertyType.Enum: return "enum";
            default: throw new NotSupportedException($"DeviceEffectPropertyType.{type} is not supported");
        }
    }

    /// <summary>
    /// Gives null for a value that has no XML text form, so the caller leaves that attribute out.
    /// Enums are written as their underlying number, floats with G9 so that they read back to the
    /// same value.
    /// </summary>
    public static string? TryGetXmlValueString(object value)
    {
        switch (value)
        {
            case string s: return s;
            case bool b: return b ? "true" : "false";
            case Enum e: return Convert.ToUInt32(e, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            case int i: return i.ToString(CultureInfo.InvariantCulture);
            case uint u: return u.ToString(CultureInfo.InvariantCulture);
            case float f: return f.ToString("G9", CultureInfo.InvariantCulture);
            default: return null;
        }
    }
}
