using System;
using System.Collections.Generic;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    /// <summary>
    /// The module-level helpers of the x86 native layer that ComObjectRefFactoryMap asks for.
    /// </summary>
    internal static class NativeModule
    {
        /// <summary>
        /// The wrapper classes of the native library: every ComObjectRef subclass that is not
        /// itself a proxy.
        /// </summary>
        internal static IEnumerable<Type> GetNativeLibraryTypes()
        {
            return NativeLibraryTypes.Get(typeof(ComObjectRef));
        }
    }
}
