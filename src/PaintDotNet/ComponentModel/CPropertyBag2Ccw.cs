/*
 * Exposes a managed object to COM as an IPropertyBag2 by wrapping it in this COM-callable struct.
 * Methods read the wrapped object through GetObject, catch any exception and return its HResult. A
 * module initializer registers the wrapper factory under the IPropertyBag2 interface ID.
 */
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using HRESULT = TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel
{
    [ComCallableWrapperImpl<TerraFX.Interop.Windows.IPropertyBag2, IPropertyBag2>]
    internal unsafe partial struct CPropertyBag2Ccw
        : TerraFX.Interop.Windows.IPropertyBag2.Interface
    {
        public HRESULT CountProperties(uint* pcProperties)
        {
            try
            {
                // A null pointer throws here and is reported through the catch below.
                Validate.IsNotNull(pcProperties);
                *pcProperties = (uint)GetObject().Count;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                // The exception is stored before its HResult is returned.
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT LoadObject(
            char* pstrName,
            uint dwHint,
            IUnknown* pUnkObject,
            IErrorLog* pErrLog)
        {
            // Loading objects into the bag is not supported.
            return E.E_NOTIMPL;
        }

        private static ushort GetVarType(object value)
        {
            // The value is converted to a PROPVARIANT only to read its type tag, then cleared to
            // free what the conversion allocated.
            PROPVARIANT pv = default;
            VariantConverter.ToNative(value, &pv).ThrowOnError();
            ushort vt = pv.vt;
            PropVariantClear(&pv);
            return vt;
        }

        private static char* AllocString(string value)
        {
            // Room for the characters plus a terminator, e.g. "abc" needs 4 chars = 8 bytes;
            // checked throws on overflow.
            char* str = (char*)CoTaskMemAlloc(checked(((nuint)value.Length + 1) * sizeof(char)));
            if ((nuint)str == 0)
            {
                throw new OutOfMemoryException();
            }

            value.AsSpan().CopyTo(new Span<char>(str, value.Length));
            str[value.Length] = '\0';

            return str;
        }

        [ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CPropertyBag2Ccw, IPropertyBag2>((Guid)__uuidof<TerraFX.Interop.Windows.IPropertyBag2>(), default);
        }
    }
}
