using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    internal static class NullableExtensions
    {
        /// <summary>
        /// The address of the value inside the nullable, or null when it has none: the form of an
        /// optional argument that native methods take. The address is valid only while the nullable
        /// stays where it is (a local or a parameter), hence Dangerous.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe T* DangerousGetAddressOfValueOrNull<T>(ref this T? value)
            where T : unmanaged
        {
            if (!value.HasValue)
            {
                return null;
            }

            return (T*)Unsafe.AsPointer(ref Unsafe.AsRef(in Nullable.GetValueRefOrDefaultRef(in value)));
        }
    }
}
