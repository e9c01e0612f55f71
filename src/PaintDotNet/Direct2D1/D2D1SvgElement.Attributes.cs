/*
 * Reads SVG attribute state and values from the native element behind this object, pinning the
 * attribute name as a character pointer for each call. The string form goes through a private
 * two-call helper that both the throwing and the Try getters share. The POD and interface Try
 * forms report native failure as false instead of throwing, except that an unmapped interface type
 * throws.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    // The attribute queries of ISvgElement that D2D1SvgElement.2.cs does not hold: whether an
    // attribute is specified, the string form of a value, and the non-throwing Try forms.
    partial class D2D1SvgElement
    {
        public unsafe bool IsAttributeSpecified(string name, out bool inherited)
        {
            using var spThis = AcquireSelfHandle();
            BOOL isInherited;
            BOOL isSpecified;
            fixed (char* pName = name)
            {
                // The native result says whether the attribute is specified, and the out parameter
                // says whether that value was inherited. Both are converted from BOOL only after
                // the pinned call.
                isSpecified = spThis.pD2D1SvgElement->IsAttributeSpecified(pName, &isInherited);
            }
            inherited = isInherited;
            return isSpecified;
        }

        public string GetAttributeValue(string name, SvgAttributeStringType type)
        {
            // A failed HRESULT throws, so after a successful call the value is never null, and the
            // null-forgiving operator relies on that.
            GetAttributeValueString(name, type, out string? value).ThrowOnError();
            return value!;
        }

        public bool TryGetAttributeValue(string name, SvgAttributeStringType type, [NotNullWhen(true)] out string? value)
        {
            // True needs both a successful HRESULT and a non-null string, which matches the
            // NotNullWhen contract.
            return GetAttributeValueString(name, type, out value).SUCCEEDED && value is not null;
        }

        public unsafe bool TryGetAttributeValue(string name, SvgAttributePodType type, Span<byte> value)
        {
            using var spThis = AcquireSelfHandle();
            fixed (char* pName = name)
            fixed (byte* pValue = &value.GetPinnableReference())
            {
                // The caller's span length is passed as the buffer size, so the native call
                // decides whether the span is large enough for the requested POD type.
                return spThis.pD2D1SvgElement->GetAttributeValue(pName, (D2D1_SVG_ATTRIBUTE_POD_TYPE)type, pValue, (uint)value.Length).SUCCEEDED;
            }
        }

        public unsafe bool TryGetAttributeValueRef(string name, Type interfaceType, [NotNullWhen(true)] out IObjectRef? valueRef)
        {
            using var spThis = AcquireSelfHandle();
            // As in GetAttributeValueRef, only types mapped to a native interface ID are accepted.
            Guid? interfaceID = NativeInterfaceUtil.TryGetNativeInterfaceID(interfaceType);
            if (interfaceID is null)
            {
                // Unlike the other Try forms, an interface type with no native interface ID throws
                // here instead of returning false.
                throw new ArgumentException(interfaceType.FullName + " is not a valid interface type");
            }

            Guid iid = interfaceID.Value;
            using ComPtr<IUnknown> spValue = default;
            HRESULT hr;
            fixed (char* pName = name)
            {
                hr = spThis.pD2D1SvgElement->GetAttributeValue(pName, &iid, (void**)spValue.GetAddressOf());
            }

            // On failure valueRef is null. On success the wrapper is built from spValue, whose own
            // reference is released by its using when the method returns.
            valueRef = hr.SUCCEEDED ? ComObjectRef.CreateRef(spValue, interfaceType) : null;
            return valueRef is not null;
        }

        /// <summary>
        /// Reads the string form of an attribute (null on failure): first its length
        /// (without the terminator), then the value into a buffer one longer, for the terminator.
        /// </summary>
        private unsafe HRESULT GetAttributeValueString(string name, SvgAttributeStringType type, out string? value)
        {
            using var spThis = AcquireSelfHandle();
            value = null;
            fixed (char* pName = name)
            {
                uint length;
                HRESULT hr = spThis.pD2D1SvgElement->GetAttributeValueLength(pName, (D2D1_SVG_ATTRIBUTE_STRING_TYPE)type, &length);
                if (hr.FAILED)
                {
                    return hr;
                }

                // The buffer gets one extra element for the terminator. For example, a length of 5
                // gives a 6-char buffer, of which only the first 5 chars become the string.
                char[] buffer = new char[length + 1];
                fixed (char* pBuffer = buffer)
                {
                    hr = spThis.pD2D1SvgElement->GetAttributeValue(pName, (D2D1_SVG_ATTRIBUTE_STRING_TYPE)type, pBuffer, length + 1);
                }

                if (hr.SUCCEEDED)
                {
                    // value is set only on success. If the second native call fails, the caller
                    // gets that HRESULT and a null value.
                    value = new string(buffer, 0, (int)length);
                }

                return hr;
            }
        }
    }
}
