using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native
{
    /// <summary>
    /// Shared by the NativeModule of each architecture (x86, x64, arm64).
    /// </summary>
    internal static class NativeLibraryTypes
    {
        /// <summary>
        /// The wrapper classes of a native library: every subclass of its ComObjectRef in this
        /// assembly that is not itself a proxy.
        /// </summary>
        internal static IEnumerable<Type> Get(Type comObjectRefType)
        {
            Type[] types = comObjectRefType.Assembly.GetTypes();
            List<Type> result = new List<Type>();

            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                if (comObjectRefType.IsAssignableFrom(type) && !typeof(IObjectRefProxy).IsAssignableFrom(type))
                {
                    result.Add(type);
                }
            }

            return result;
        }
    }
}
