/*
 * Owns one BSTR: Alloc copies a C string with SysAllocString, and Dispose frees it with
 * SysFreeString. The implicit conversions hand out the raw pointer while the struct keeps
 * ownership, so the pointer must not be used after Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PointerToolkit;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    // lifetime = Dispose

    internal struct CComBSTR : IDisposable
    {
        public unsafe char* bstr;

#pragma warning disable CA1065 // Do not raise exceptions in unexpected locations
        public static unsafe CComBSTR Alloc(char* psz)
        {
            char* bstr = SysAllocString(psz);
            // SysAllocString returns null for a null input, so null is treated as out of memory
            // only when a string was actually passed. A null psz yields an empty wrapper.
            if (bstr == null && psz != null)
            {
                throw new OutOfMemoryException();
            }
            else
            {
                return new CComBSTR(bstr);
            }
        }

        public static unsafe CComBSTR Alloc(string s)
        {
            Validate.IsNotNull(s);
            // The string is pinned only for the duration of the copy, because SysAllocString
            // duplicates the characters.
            fixed (char* pStr = s)
            {
                return Alloc(pStr);
            }
        }

        public unsafe CComBSTR()
        {
            this.bstr = default;
        }

        public unsafe CComBSTR(
            char* bstr)
        {
            this.bstr = bstr;
        }
#pragma warning restore CA1065 // Do not raise exceptions in unexpected locations

        public unsafe void Dispose()
        {
            // Resetting the field makes a second Dispose on the same instance do nothing. Copies
            // of the struct hold the same pointer, however, so only one copy may be disposed.
            if (bstr != default)
            {
                SysFreeString(bstr);
                bstr = default;
            }
        }

        public static unsafe implicit operator char*(CComBSTR cbstr) => cbstr.bstr;
        public static unsafe implicit operator Ptr<char>(CComBSTR cbstr) => cbstr.bstr;
    }
}
