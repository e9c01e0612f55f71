/*
 * Converts between three views of an effect property's kind: the PropertyType value, the CLR type
 * that holds the value, and the lower-case type name used in XML property descriptions. ToType and
 * FromType are near inverses, but FromType also accepts any type implementing IColorContext (an
 * alias for IDeviceColorContext) or IObjectRef, and any concrete enum type, while ToType returns
 * only the interface or System.Enum for those kinds. GetXmlTypeString works from PropertyType
 * alone and does not touch CLR types. All three methods are static and keep no state, and each
 * throws NotSupportedException for anything it does not list.
 */
using PaintDotNet.Rendering;
using System;
using IColorContext = PaintDotNet.Direct2D1.IDeviceColorContext;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Maps effect property kinds to the CLR types that hold their values, and to the type names
    /// used in XML.
    /// </summary>
    internal static class PropertyTypeUtil
    {
        /// <summary>
        /// Maps each listed kind to exactly one type. For every kind except Enum, passing the
        /// result to FromType gives back the same kind.
        /// </summary>
        public static Type ToType(PropertyType value)
        {
            switch (value)
            {
                case PropertyType.String:
                    return typeof(string);

                case PropertyType.Boolean:
                    return typeof(bool);

                case PropertyType.UInt32:
                    return typeof(uint);

                case PropertyType.Int32:
                    return typeof(int);

                case PropertyType.Float:
                    return typeof(float);

                case PropertyType.Vector2Float:
                    return typeof(Vector2Float);

                case PropertyType.Vector3Float:
                    return typeof(Vector3Float);

                case PropertyType.Vector4Float:
                    return typeof(Vector4Float);

                case PropertyType.Blob:
                    // FromType only matches byte[] exactly, so a List<byte> or an sbyte[] has no
                    // kind.
                    return typeof(byte[]);

                case PropertyType.ColorContext:
                    // Because of the alias, the returned type is IDeviceColorContext.
                    return typeof(IColorContext);

                case PropertyType.IObjectRef:
                    return typeof(ComponentModel.IObjectRef);

                // Returns the abstract System.Enum rather than a concrete enum, so the specific
                // enum type must come from elsewhere.
                case PropertyType.Enum:
                    return typeof(Enum);

                case PropertyType.ClassID:
                    // ClassID values are held as a Guid, and GetXmlTypeString names this kind
                    // "clsid".
                    return typeof(Guid);

                case PropertyType.Matrix3x2Float:
                    return typeof(Matrix3x2Float);

                case PropertyType.Matrix4x3Float:
                    return typeof(Matrix4x3Float);

                case PropertyType.Matrix4x4Float:
                    return typeof(Matrix4x4Float);

                case PropertyType.Matrix5x4Float:
                    return typeof(Matrix5x4Float);

                default:
                    // Enum.ToString gives the member name for a defined value and digits
                    // otherwise, so (PropertyType)999 throws with the message "999".
                    throw new NotSupportedException(value.ToString());
            }
        }

        /// <summary>
        /// Maps the listed types back to their kinds. Most checks need an exact type match, so int
        /// and uint, or float and double, never stand in for each other. type must not be null.
        /// </summary>
        public static PropertyType FromType(Type type)
        {
            // The checks run in order and the first match wins, so the order only matters for the
            // IsAssignableFrom and IsEnum checks that can match more than one type.
            if (type == typeof(string))
            {
                return PropertyType.String;
            }
            else if (type == typeof(bool))
            {
                return PropertyType.Boolean;
            }
            else if (type == typeof(uint))
            {
                return PropertyType.UInt32;
            }
            else if (type == typeof(int))
            {
                return PropertyType.Int32;
            }
            else if (type == typeof(float))
            {
                return PropertyType.Float;
            }
            else if (type == typeof(Vector2Float))
            {
                return PropertyType.Vector2Float;
            }
            else if (type == typeof(Vector3Float))
            {
                return PropertyType.Vector3Float;
            }
            else if (type == typeof(Vector4Float))
            {
                return PropertyType.Vector4Float;
            }
            else if (type == typeof(byte[]))
            {
                return PropertyType.Blob;
            }
            else if (typeof(IColorContext).IsAssignableFrom(type))
            {
                return PropertyType.ColorContext;
            }
            else if (typeof(ComponentModel.IObjectRef).IsAssignableFrom(type))
            {
                return PropertyType.IObjectRef;
            }
            else if (type.IsEnum)
            {
                return PropertyType.Enum;
            }
            else if (type == typeof(Guid))
            {
                return PropertyType.ClassID;
            }
            else if (type == typeof(Matrix3x2Float))
            {
                return PropertyType.Matrix3x2Float;
            }
            else if (type == typeof(Matrix4x3Float))
            {
                return PropertyType.Matrix4x3Float;
            }
            else if (type == typeof(Matrix4x4Float))
            {
                return PropertyType.Matrix4x4Float;
            }
            else if (type == typeof(Matrix5x4Float))
            {
                return PropertyType.Matrix5x4Float;
            }
            else
            {
                // For example, typeof(double) or typeof(int?) matches none of the checks above and
                // throws with "System.Double" or the full nullable type name.
                throw new NotSupportedException(type.FullName);
            }
        }

        /// <summary>
        /// Returns the lower-case type name used for this kind in an effect's XML property
        /// description. Any value not listed throws NotSupportedException.
        /// </summary>
        public static string GetXmlTypeString(PropertyType value)
        {
            // These names are the ones written into an effect's XML property description, so
            // changing one changes the XML the effect is registered with.
            switch (value)
            {
                case PropertyType.String:
                    return "string";

                case PropertyType.Boolean:
                    return "bool";

                case PropertyType.UInt32:
                    return "uint32";

                case PropertyType.Int32:
                    return "int32";

                case PropertyType.Float:
                    return "float";

                case PropertyType.Vector2Float:
                    return "vector2";

                case PropertyType.Vector3Float:
                    return "vector3";

                case PropertyType.Vector4Float:
                    return "vector4";

                case PropertyType.Matrix3x2Float:
                    return "matrix3x2";

                case PropertyType.Matrix4x3Float:
                    return "matrix4x3";

                case PropertyType.Matrix4x4Float:
                    return "matrix4x4";

                case PropertyType.Matrix5x4Float:
                    return "matrix5x4";

                case PropertyType.Blob:
                    return "blob";

                // In XML, object references are named "iunknown", not after the .NET interface.
                case PropertyType.IObjectRef:
                    return "iunknown";

                case PropertyType.ColorContext:
                    return "colorcontext";

                case PropertyType.ClassID:
                    return "clsid";

                case PropertyType.Enum:
                    return "enum";

                default:
                    // An undefined value such as (PropertyType)999 produces the message
                    // "PropertyType.999 is not currently supported".
                    throw new NotSupportedException($"PropertyType.{value} is not currently supported");
            }
        }
    }
}
