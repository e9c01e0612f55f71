/*
 * Wraps the raw pointer-and-size calls of IProperties in typed helpers that throw instead of
 * returning sentinels. Scalar and struct values are copied through a stack local whose address and
 * byte size go to UnsafeGetValue or UnsafeSetValue, so the PropertyType passed must describe a
 * value of exactly that size. Booleans travel as 32-bit ints and strings as null-terminated UTF-16
 * buffers. The ByName string helpers resolve the index first through GetPropertyIndex, so an
 * unknown name throws before any value is read or written.
 */
using System;
using System.Runtime.CompilerServices;
using IColorContext = PaintDotNet.Direct2D1.IDeviceColorContext;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PropertiesExtensions
    {
        public static IProperties GetSubProperties(this IProperties properties, int index)
        {
            // A null from TryGetSubProperties becomes a NoSubPropertiesException carrying the
            // index.
            return properties.TryGetSubProperties(index) ?? throw new NoSubPropertiesException($"index = {index}");
        }

        public static string GetPropertyName(this IProperties properties, int index)
        {
            var name = properties.TryGetPropertyName(index);

            // Turns a null name into an InvalidPropertyException that names the index.
            if (name is null)
            {
                throw new InvalidPropertyException($"index = {index}");
            }

            return name;
        }

        public static int GetPropertyIndex(this IProperties properties, string name)
        {
            var index = properties.TryGetPropertyIndex(name);

            // -1 is the not-found result of TryGetPropertyIndex; it becomes an exception so
            // callers never index with it.
            if (index == -1)
            {
                throw new InvalidPropertyException($"name = {name}");
            }

            return index;
        }

        public static object GetValue(this IProperties properties, int index)
        {
            // Queries the stored type so the caller does not need to know it; the result comes
            // back boxed.
            var type = properties.GetPropertyType(index);
            
            return GetValue(properties, index, type);
        }
        
        /// <summary>
        /// Maps each PropertyType to a matching reader and boxes the result; an unlisted type
        /// throws an invalid enum argument exception.
        /// </summary>
        public static object GetValue(this IProperties properties, int index, PropertyType type)
        {
            switch (type)
            {
                // Bytes and Blob share the same byte reader.
                case PropertyType.Bytes:
                    return GetValueBytes(properties, index);

                case PropertyType.String:
                    return properties.GetValueString(index);

                case PropertyType.Bool:
                    return properties.GetValueBoolean(index);

                case PropertyType.UInt32:
                    return properties.GetValue<uint>(index, type);

                case PropertyType.Int32:
                    return properties.GetValue<int>(index, type);

                case PropertyType.Float:
                    return properties.GetValue<float>(index, type);

                case PropertyType.Vector2:
                    return properties.GetValue<Rendering.Vector2Float>(index, type);

                case PropertyType.Vector3:
                    return properties.GetValue<Rendering.Vector3Float>(index, type);

                case PropertyType.Vector4:
                    return properties.GetValue<Rendering.Vector4Float>(index, type);

                case PropertyType.Blob:
                    return GetValueBytes(properties, index);

                case PropertyType.IUnknown:
                    // Interface values are read as object references, here typed as the general
                    // IObjectRef.
                    return properties.GetValueRef(index, type, typeof(ComponentModel.IObjectRef));

                // Enum and Array values are both read as a plain 32-bit int.
                case PropertyType.Enum:
                    return properties.GetValue<int>(index, type);

                case PropertyType.Array:
                    return properties.GetValue<int>(index, type);

                case PropertyType.Clsid:
                    return properties.GetValue<Guid>(index, type);

                case PropertyType.Matrix3x2:
                    return properties.GetValue<Rendering.Matrix3x2Float>(index, type);

                case PropertyType.Matrix4x3:
                    return properties.GetValue<Rendering.Matrix4x3Float>(index, type);

                case PropertyType.Matrix4x4:
                    return properties.GetValue<Rendering.Matrix4x4Float>(index, type);

                case PropertyType.Matrix5x4:
                    return properties.GetValue<Rendering.Matrix5x4Float>(index, type);

                case PropertyType.ColorContext:
                    return properties.GetValueRef(index, type, typeof(IColorContext));

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(type, nameof(type));
            }
        }

        public static unsafe T GetValue<T>(this IProperties properties, int index, PropertyType type)
            where T : unmanaged
        {
            // The local lives on the stack, so its address stays fixed during the call without
            // pinning. Unsafe.SizeOf<T> tells the callee how many bytes it may write, for example
            // 4 for a float.
            T value = default;

            properties.UnsafeGetValue(
                index,
                type,
                Unsafe.AsPointer<T>(ref value),
                Unsafe.SizeOf<T>());

            return value;
        }

        public static unsafe T GetValueByName<T>(this IProperties properties, string name, PropertyType type)
            where T : unmanaged
        {
            T value = default;

            properties.UnsafeGetValueByName(
                name,
                type,
                Unsafe.AsPointer<T>(ref value),
                Unsafe.SizeOf<T>());

            return value;
        }

        public static unsafe void SetValue<T>(this IProperties properties, int index, PropertyType type, T value)
        {
            // value is a by-value parameter, so the pointer addresses this method's own copy.
            properties.UnsafeSetValue(
                index,
                type,
                Unsafe.AsPointer<T>(ref value),
                Unsafe.SizeOf<T>());
        }

        public static unsafe void SetValueByName<T>(this IProperties properties, string name, PropertyType type, T value)
        {
            properties.UnsafeSetValueByName(
                name,
                type,
                Unsafe.AsPointer<T>(ref value),
                Unsafe.SizeOf<T>());
        }

        public static unsafe bool GetValueBoolean(this IProperties properties, int index)
        {
            // Bool properties are exchanged as a 4-byte int, and any nonzero result reads as true.
            int tmp = -1;

            properties.UnsafeGetValue(
                index,
                PropertyType.Bool,
                Unsafe.AsPointer<int>(ref tmp),
                sizeof(int));

            return tmp != 0;
        }

        public static unsafe bool GetValueByNameBoolean(this IProperties properties, string name)
        {
            int tmp = -1;

            properties.UnsafeGetValueByName(
                name,
                PropertyType.Bool,
                Unsafe.AsPointer<int>(ref tmp),
                sizeof(int));

            return tmp != 0;
        }

        public static unsafe void SetValueBoolean(this IProperties properties, int index, bool value)
        {
            // Writes exactly 1 or 0 as a 4-byte int.
            int tmp = value ? 1 : 0;

            properties.UnsafeSetValue(
                index,
                PropertyType.Bool,
                Unsafe.AsPointer<int>(ref tmp),
                sizeof(int));
        }        

        public static unsafe void SetValueByNameBoolean(this IProperties properties, string name, bool value)
        {
            int tmp = value ? 1 : 0;

            properties.UnsafeSetValueByName(
                name,
                PropertyType.Bool,
                Unsafe.AsPointer<int>(ref tmp),
                sizeof(int));
        }

        public static unsafe string GetValueString(this IProperties properties, int index)
        {
            // The byte size is taken to include one terminating null char, which the string length
            // leaves out.
            var allocByteSize = properties.GetValueSize(index);

            // Rounds up to whole chars: 11 bytes gives (11 + 1) / 2 = 6 chars, and 12 bytes also
            // gives 6.
            int allocCharSize = (allocByteSize + sizeof(char) - 1)
                / sizeof(char);

            // Zero or one char leaves no text once the terminator is removed, so no string is
            // allocated.
            if (allocCharSize <= 1)
            {
                return string.Empty;
            }
            else
            {
                // Drops the terminator, so 6 chars become a 5-char string.
                int stringCharSize = allocCharSize - 1;
                
                // The state tuple is passed in rather than captured, and string.Create lets the
                // callee write straight into the new string's chars without a separate buffer or
                // copy.
                return string.Create(
                    stringCharSize,
                    (properties, index, allocByteSize),
                    (buffer, e) => {
                        fixed (void* pBuffer = &buffer.GetPinnableReference())
                        {
                            e.properties.UnsafeGetValue(e.index, PropertyType.String, pBuffer, e.allocByteSize);
                        }
                    });
            }
        }

        public static string GetValueByNameString(this IProperties properties, string name)
        {
            // Throws for an unknown name before any read happens.
            var index = properties.GetPropertyIndex(name);
            
            return properties.GetValueString(index);
        }

        public static unsafe void SetValueString(this IProperties properties, int index, string value)
        {
            fixed (char* pValue = value)
            {
                // Counts the terminating null char that follows a .NET string's chars, so "abc"
                // gives (3 + 1) * 2 = 8 bytes.
                int byteSize = (value.Length + 1) * sizeof(char);

                properties.UnsafeSetValue(
                    index,
                    PropertyType.String,
                    pValue,
                    byteSize);
            }
        }

        public static void SetValueByNameString(this IProperties properties, string name, string value)
        {
            var index = properties.GetPropertyIndex(name);

            properties.SetValueString(index, value);
        }

        public static T GetValueRef<T>(this IProperties properties, int index, PropertyType type)
            where T : class, ComponentModel.IObjectRef
        {
            // The object from the non-generic call is cast, so a stored reference of another type
            // throws InvalidCastException.
            return (T)properties.GetValueRef(index, type, typeof(T));
        }

        public static T GetValueRefByName<T>(this IProperties properties, string name, PropertyType type)
            where T : class, ComponentModel.IObjectRef
        {
            return (T)properties.GetValueRefByName(name, type, typeof(T));
        }
    }
}
