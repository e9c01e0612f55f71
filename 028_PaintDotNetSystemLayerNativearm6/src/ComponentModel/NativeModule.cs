using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// The module-level helpers of the arm64 native layer that ComObjectRefFactoryMap asks for.
    /// </summary>
    internal static class NativeModule
    {
        /// <summary>
        /// The wrapper classes of the native library: every ComObjectRef subclass of this assembly
        /// that is not itself a proxy.
        /// </summary>
        internal static IEnumerable<Type> GetNativeLibraryTypes()
        {
            Type[] types = typeof(ComObjectRef).Assembly.GetTypes();
            List<Type> result = new List<Type>();

            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                if (typeof(ComObjectRef).IsAssignableFrom(type) && !typeof(IObjectRefProxy).IsAssignableFrom(type))
                {
                    result.Add(type);
                }
            }

            return result;
        }
    }
}
