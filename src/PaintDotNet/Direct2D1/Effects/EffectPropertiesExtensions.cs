/*
 * Extension methods that read and write effect properties by index or name. Typed values go
 * through UnsafeGetValue and UnsafeSetValue as a raw pointer plus a byte size, so each caller must
 * pass a buffer exactly as large as the property's native type. Strings are sized from
 * GetValueSize, and booleans travel as four-byte integers. Object references are returned through
 * GetValueRef. The Get* lookups turn the null or -1 results of the Try* methods into exceptions,
 * and the by-name string helpers resolve the name to an index before the read or write.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    public static class EffectPropertiesExtensions
    {
        public static IProperties GetSubProperties(this IProperties properties, int index)
        {
            // A null from TryGetSubProperties means the property at this index has no nested
            // property set, and that becomes a NoSubPropertiesException.
            return properties.TryGetSubProperties(index) ?? throw new NoSubPropertiesException($"index = {index}");
        }

        public static string GetPropertyName(this IProperties properties, int index)
        {
            string name = properties.TryGetPropertyName(index);
            if (name is null)
            {
                throw new InvalidPropertyException($"index = {index}");
            }

            return name;
        }

        public static int GetPropertyIndex(this IProperties properties, string name)
        {
            int index = properties.TryGetPropertyIndex(name);
            // TryGetPropertyIndex uses -1 to mean the name is unknown.
            if (index == -1)
            {
                throw new InvalidPropertyException($"name = {name}");
            }

            return index;
        }

        public static byte[] GetValueBytes(this IProperties properties, int index)
        {
            int valueSize = properties.GetValueSize(index);

            // Returns before reading the type, so a zero-size property never reaches
            // UnsafeGetValue with an empty buffer.
            if (valueSize == 0)
            {
                return Array.Empty<byte>();
            }

            PropertyType type = properties.GetPropertyType(index);

            byte[] bytes = new byte[valueSize];

            unsafe
            {
                // The array is pinned so the garbage collector cannot move it while the native
                // side writes valueSize bytes into it.
                fixed (byte* bytesPtr = bytes)
                {
                    properties.UnsafeGetValue(index, type, (IntPtr)bytesPtr, valueSize);
                }
            }

            return bytes;
        }

        public static object GetValue(this IProperties properties, int index)
        {
            PropertyType type = properties.GetPropertyType(index);
            return GetValue(properties, index, type);
        }

        public static object GetValue(this IProperties properties, int index, PropertyType type)
        {
            // Unknown and Blob come back as byte arrays, and Enum and Array are read as plain int.
            // IUnknown and ColorContext return object references, and every other type is read
            // into an unmanaged struct of matching size; a type outside these cases throws.
            switch (type)
            {
                case PropertyType.Unknown:
                    return GetValueBytes(properties, index);

                case PropertyType.String:
                    return GetValueString(properties, index);

                case PropertyType.Bool:
                    return GetValueBoolean(properties, index);

                case PropertyType.UInt32:
                    return GetValue<uint>(properties, index, PropertyType.UInt32);

                case PropertyType.Int32:
                    return GetValue<int>(properties, index, PropertyType.Int32);

                case PropertyType.Float:
                    return GetValue<float>(properties, index, PropertyType.Float);

                case PropertyType.Vector2:
                    return GetValue<Vector2Float>(properties, index, PropertyType.Vector2);

                case PropertyType.Vector3:
                    return GetValue<Vector3Float>(properties, index, PropertyType.Vector3);

                case PropertyType.Vector4:
                    return GetValue<Vector4Float>(properties, index, PropertyType.Vector4);

                case PropertyType.Blob:
                    return GetValueBytes(properties, index);

                case PropertyType.IUnknown:
                    return properties.GetValueRef(index, PropertyType.IUnknown, typeof(IObjectRef));

                case PropertyType.Enum:
                    return GetValue<int>(properties, index, PropertyType.Enum);

                case PropertyType.Array:
                    return GetValue<int>(properties, index, PropertyType.Array);

                case PropertyType.Clsid: // a GUID for cr*p sake!
                    return GetValue<Guid>(properties, index, type);

                case PropertyType.Matrix3x2:
                    return GetValue<Matrix3x2Float>(properties, index, PropertyType.Matrix3x2);

                case PropertyType.Matrix4x3:
                    return GetValue<Matrix4x3Float>(properties, index, PropertyType.Matrix4x3);

                case PropertyType.Matrix4x4:
                    return GetValue<Matrix4x4Float>(properties, index, PropertyType.Matrix4x4);

                case PropertyType.Matrix5x4:
                    return GetValue<Matrix5x4Float>(properties, index, PropertyType.Matrix5x4);

                case PropertyType.ColorContext:
                    return properties.GetValueRef(index, PropertyType.ColorContext, typeof(IColorContext));

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(type, nameof(type));
            }
        }

        // for: Clsid, Vector2, Vector3, Vector4, Matrix3x2, Matrix4x3, Matrix4x4, Matrix5x4
        public unsafe static T GetValue<T>(this IProperties properties, int index, PropertyType type)
            where T : unmanaged
        {
            // The value is a local, so its address stays fixed for the call without pinning, and
            // Unsafe.SizeOf<T> tells the callee how many bytes to fill.
            T value = new T();

            properties.UnsafeGetValue(
                index,
                type,
                (IntPtr)Unsafe.AsPointer(ref value),
                Unsafe.SizeOf<T>());

            return value;
        }

        public unsafe static T GetValueByName<T>(this IProperties properties, string name, PropertyType type)
            where T : unmanaged
        {
            T value = new T();

            properties.UnsafeGetValueByName(
                name,
                type,
                (IntPtr)Unsafe.AsPointer(ref value),
                Unsafe.SizeOf<T>());

            return value;
        }

        public unsafe static void SetValue<T>(
            this IProperties properties,
            int index,
            PropertyType type,
            T value)
        {
            // Passes the address of the by-value parameter copy, so the callee reads
            // Unsafe.SizeOf<T> bytes from it.
            properties.UnsafeSetValue(
                index,
                type,
                (IntPtr)Unsafe.AsPointer(ref value),
                Unsafe.SizeOf<T>());
        }

        public unsafe static void SetValueByName<T>(
            this IProperties properties,
            string name,
            PropertyType type,
            T value)
        {
            properties.UnsafeSetValueByName(
                name,
                type,
                (IntPtr)Unsafe.AsPointer(ref value),
                Unsafe.SizeOf<T>());
        }

        public unsafe static bool GetValueBoolean(this IProperties properties, int index)
        {
            // A native boolean is four bytes, so it is read into an int, and any nonzero result
            // counts as true.
            int value = -1;

            properties.UnsafeGetValue(
                index,
                PropertyType.Bool,
                (IntPtr)Unsafe.AsPointer(ref value),
                sizeof(int));

            return value != 0;
        }

        public unsafe static bool GetValueByNameBoolean(this IProperties properties, string name)
        {
            int value = -1;

            properties.UnsafeGetValueByName(
                name,
                PropertyType.Bool,
                (IntPtr)Unsafe.AsPointer(ref value),
                sizeof(int));

            return value != 0;
        }

        public unsafe static void SetValueBoolean(this IProperties properties, int index, bool value)
        {
            // Written as a four-byte int with 1 for true and 0 for false, matching the size the
            // read side uses.
            int v = value ? 1 : 0;

            properties.UnsafeSetValue(
                index,
                PropertyType.Bool,
                (IntPtr)Unsafe.AsPointer(ref v),
                sizeof(int));
        }

        public unsafe static void SetValueByNameBoolean(this IProperties properties, string name, bool value)
        {
            int v = value ? 1 : 0;

            properties.UnsafeSetValueByName(
                name,
                PropertyType.Bool,
                (IntPtr)Unsafe.AsPointer(ref v),
                sizeof(int));
        }

        public unsafe static string GetValueString(this IProperties properties, int index)
        {
            // valueSize is in bytes of UTF-16 including the terminating null. Rounding up to whole
            // chars and dropping the terminator gives the string length; for example, 12 bytes
            // gives 6 chars and a string of length 5.
            int valueSize = properties.GetValueSize(index);
            int valueChars = (valueSize + 1) / 2;
            string value = new string('\0', valueChars - 1);

            // Fills the freshly allocated string in place through a pinned pointer, and the
            // terminator's two bytes fall in the string's own trailing null slot.
            fixed (char* valuePtr = value)
            {
                properties.UnsafeGetValue(index, PropertyType.String, (IntPtr)valuePtr, valueSize);
            }

            return value;
        }

        public static string GetValueByNameString(this IProperties properties, string name)
        {
            // Resolves the name first, so an unknown name throws InvalidPropertyException before
            // any size query or read.
            int index = properties.GetPropertyIndex(name);
            return properties.GetValueString(index);
        }

        public unsafe static void SetValueString(this IProperties properties, int index, string value)
        {
            fixed (char* valuePtr = value)
            {
                // Counts the terminating null that fixed exposes after the characters, two bytes
                // per char; "abc" gives (3 + 1) * 2 = 8 bytes.
                int valueSize = (value.Length + 1) * 2;
                properties.UnsafeSetValue(index, PropertyType.String, (IntPtr)valuePtr, valueSize);
            }
        }

        public static void SetValueByNameString(this IProperties properties, string name, string value)
        {
            // The name is looked up before writing, so an unknown name fails with
            // InvalidPropertyException and nothing is written.
            int index = properties.GetPropertyIndex(name);
            properties.SetValueString(index, value);
        }

        public static T GetValueRef<T>(this IProperties properties, int index, PropertyType type)
            where T : class, IObjectRef
        {
            // The object is requested as typeof(T) and then cast, so a returned object that is not
            // a T throws InvalidCastException.
            return (T)properties.GetValueRef(index, type, typeof(T));
        }

        public static T GetValueRefByName<T>(this IProperties properties, string name, PropertyType type)
            where T : class, IObjectRef
        {
            return (T)properties.GetValueRefByName(name, type, typeof(T));
        }
    }
}
