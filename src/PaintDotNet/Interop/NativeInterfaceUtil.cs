/*
 * Resolves a managed interface type to the native IID declared by its NativeInterfaceAttribute.
 * Results are cached per type in a low-concurrency dictionary.
 */
using PaintDotNet.Collections;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace PaintDotNet.Interop
{
    internal static class NativeInterfaceUtil
    {
        private static readonly ConcurrentDictionary<Type, Guid> typeToNativeIIDMap =
            ConcurrentDictionaryUtil.Create<Type, Guid>(ConcurrencyLevel.Low);

        public static Guid? TryGetNativeInterfaceID(Type type)
        {
            if (typeToNativeIIDMap.TryGetValue(type, out Guid iid))
            {
                return iid;
            }

            // Inherited attributes are ignored, so a derived interface needs its own attribute.
            var nativeInterfaceAttr = type.GetCustomAttribute<NativeInterfaceAttribute>(false);

            // Misses are not cached, so a type without the attribute is reflected over again on
            // every call.
            if (nativeInterfaceAttr is null)
            {
                return null;
            }
            else
            {
                // If two threads race, TryAdd keeps the first value; both return the same IID
                // because it comes from the same attribute.
                typeToNativeIIDMap.TryAdd(type, nativeInterfaceAttr.IID);
                return nativeInterfaceAttr.IID;
            }
        }
    }
}
