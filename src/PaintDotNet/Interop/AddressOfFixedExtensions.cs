/*
 * Takes a raw pointer to an in-passed Guid without pinning it, so that Guid's storage must not
 * move while the pointer is used.
 */
using System;
using PaintDotNet.Runtime;

namespace PaintDotNet.Interop
{
    internal static class AddressOfFixedExtensions
    {
        public static unsafe Guid* AddressOfFixed(this in Guid value)
        {
            return UnsafeUtil.DangerousAddressOf(in value);
        }
    }
}
