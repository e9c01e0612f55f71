/*
 * Wraps a native Direct2D SVG element behind the ISvgElement interface, turning each property and
 * method into a call on the underlying COM pointer. Every member first acquires a self handle,
 * which checks that the wrapper is not disposed and keeps it alive until the native call returns.
 * Strings are read in two steps: the code queries a length, then fills a string of exactly that
 * size. Element and attribute arguments are unwrapped to native pointers, whose references are
 * released in finally blocks. Native results come back as object references made by
 * ComObjectRef.CreateRef, and the tag name is cached after its first read.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgElement>]
    internal partial class D2D1SvgElement : D2D1Resource, ISvgElement
    {
        /// <summary>
        /// Cached tag name, filled on the first read of TagName and returned from then on without a
        /// native call. Null means it has not been read yet.
        /// </summary>
        private string? tagName;

        /// <summary>
        /// Upcasts the native element pointer to the resource interface for the base constructor.
        /// The element members later reach the pointer again through the self handle.
        /// </summary>
        public unsafe D2D1SvgElement(ID2D1SvgElement* pObject)
            : base((ID2D1Resource*)(PID2D1SvgElement)pObject)
        {
        }
        public unsafe bool IsTextContent
        {
            get
            {
                using var spThis = AcquireSelfHandle();
                // The native call returns a BOOL, and the double negation turns it into a C# bool.
                return !!spThis.pD2D1SvgElement->IsTextContent();
            }
        }
        public unsafe bool HasChildren
        {
            get
            {
                using var spThis = AcquireSelfHandle();
                return !!spThis.pD2D1SvgElement->HasChildren();
            }
        }
        public unsafe int SpecifiedAttributeCount
        {
            get
            {
                using var spThis = AcquireSelfHandle();
                // The native count is unsigned and is narrowed to int here.
                return (int)spThis.pD2D1SvgElement->GetSpecifiedAttributeCount();
            }
        }
        public unsafe string TextValue
        {
            get
            {
                using var spThis = AcquireSelfHandle();

                // first query the length
                var pointerToolkitThis = PointerToolkit.PtrOperators.__ptr(spThis.pD2D1SvgElement);
                // The reported length excludes the terminator.
                uint length = spThis.pD2D1SvgElement->GetTextValueLength();
                // An empty text value returns string.Empty without a second native call.
                if (length == 0)
                {
                    return string.Empty;
                }
                // now retrieve the value into a new string
                return string.Create((int)length, pointerToolkitThis, static (dst, pD2D1SvgElement) =>
                {
                    // Pins the new string's own buffer so native code writes the characters
                    // directly into it, with no extra copy.
                    fixed (char* pDst = &dst.GetPinnableReference())
                    {
                        // The buffer size passed is one more than the string length, which covers
                        // the null char that .NET keeps after every string's contents. For
                        // example, a length of 5 creates a 5-char string and tells the native call
                        // its buffer holds 6.
                        pD2D1SvgElement.Get()->GetTextValue(pDst, (uint)dst.Length + 1).ThrowOnError();
                    }
                });
            }
            set
            {
                using var spThis = AcquireSelfHandle();

                // Pins the incoming string. The count passed is its char count, and fixed yields a
                // pointer to its first char.
                fixed (char* pValue = value)
                {
                    // The count is the number of chars in the string, without the terminator.
                    spThis.pD2D1SvgElement->SetTextValue(pValue, (uint)value.Length).ThrowOnError();
                }
            }
        }
        public unsafe string TagName
        {
            get
            {
                using var spThis = AcquireSelfHandle();
                // Only the first read queries native code; later reads return the cached name.
                if (this.tagName is null)
                {
                    // first query the length
                    uint length = spThis.pD2D1SvgElement->GetTagNameLength();
                    string tagName;
                    // An empty name is cached as string.Empty, so it too is fetched only once.
                    if (length == 0)
                    {
                        tagName = string.Empty;
                    }
                    else
                    {
                        var pointerToolkitThis = PointerToolkit.PtrOperators.__ptr(spThis.pD2D1SvgElement);
                        // now retrieve the value into a new string
                        tagName = string.Create((int)length, pointerToolkitThis, static (dst, pD2D1SvgElement) =>
                        {
                            fixed (char* pTagName = &dst.GetPinnableReference())
                            {
                                // As with TextValue, the length plus one covers the string's
                                // trailing null char.
                                pD2D1SvgElement.Get()->GetTagName(pTagName, (uint)dst.Length + 1).ThrowOnError();
                            }
                        });
                    }
                    // Assigned only after the native call succeeds. If that call throws, the cache
                    // stays null and the next read tries again.
                    this.tagName = tagName;
                }
                return this.tagName;
            }
        }
        public unsafe ISvgDocument GetDocument()
        {
            using var spThis = AcquireSelfHandle();
            using ComPtr<ID2D1SvgDocument> spSvgDocument = default;
            // The document pointer is written into spSvgDocument, and CreateRef wraps it before
            // spSvgDocument releases its own reference at the end of scope.
            spThis.pD2D1SvgElement->GetDocument(spSvgDocument.GetAddressOf());
            return ComObjectRef.CreateRef<ISvgDocument>(spSvgDocument);
        }
        public unsafe ISvgElement GetParent()
        {
            using var spThis = AcquireSelfHandle();
            using ComPtr<ID2D1SvgElement> spParent = default;
            // Same pattern as GetDocument, with the parent element written into spParent.
            spThis.pD2D1SvgElement->GetParent(spParent.GetAddressOf());
            return ComObjectRef.CreateRef<ISvgElement>(spParent);
        }
        public unsafe ISvgElement GetFirstChild()
        {
            using var spThis = AcquireSelfHandle();
            using ComPtr<ID2D1SvgElement> spFirstChild = default;
            spThis.pD2D1SvgElement->GetFirstChild(spFirstChild.GetAddressOf());
            return ComObjectRef.CreateRef<ISvgElement>(spFirstChild);
        }
        public unsafe ISvgElement GetLastChild()
        {
            using var spThis = AcquireSelfHandle();
            using ComPtr<ID2D1SvgElement> spLastChild = default;
            spThis.pD2D1SvgElement->GetLastChild(spLastChild.GetAddressOf());
            return ComObjectRef.CreateRef<ISvgElement>(spLastChild);
        }
        public unsafe ISvgElement GetPreviousChild(ISvgElement referenceChild)
        {
            using var spThis = AcquireSelfHandle();
            // Declared outside the try so the finally block can release the reference taken from
            // the caller's element, even when unwrapping or the native call throws.
            ComPtr<ID2D1SvgElement> spReferenceChild = default;
            try
            {
                // Extracts the native element from the managed wrapper. A failing HRESULT becomes
                // an exception before any navigation is attempted.
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(referenceChild, &spReferenceChild));
                using ComPtr<ID2D1SvgElement> spPreviousChild = default;
                // Writes the sibling before referenceChild into spPreviousChild, and a failing
                // result is thrown.
                spThis.pD2D1SvgElement->GetPreviousChild(spReferenceChild.Get(), spPreviousChild.GetAddressOf()).ThrowOnError();
                return ComObjectRef.CreateRef<ISvgElement>(spPreviousChild);
            }
            finally
            {
                spReferenceChild.Dispose();
            }
        }
        public unsafe ISvgElement GetNextChild(ISvgElement referenceChild)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgElement> spReferenceChild = default;
            try
            {
                // Unwraps referenceChild as GetPreviousChild does; the native call below then
                // writes the sibling after it.
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(referenceChild, &spReferenceChild));
                using ComPtr<ID2D1SvgElement> spPreviousChild = default;
                spThis.pD2D1SvgElement->GetNextChild(spReferenceChild.Get(), spPreviousChild.GetAddressOf()).ThrowOnError();
                return ComObjectRef.CreateRef<ISvgElement>(spPreviousChild);
            }
            finally
            {
                spReferenceChild.Dispose();
            }
        }
        public unsafe void InsertChildBefore(ISvgElement newChild, ISvgElement referenceChild)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgElement> spNewChild = default;
            try
            {
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(newChild, &spNewChild));
                // The nested try blocks release each unwrapped pointer in the reverse order of
                // acquisition. A failure while unwrapping referenceChild therefore still releases
                // the new child.
                ComPtr<ID2D1SvgElement> spReferenceChild = default;
                try
                {
                    PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(referenceChild, &spReferenceChild));
                    // Both pointers stay held until the native insert returns, and are released
                    // only afterwards.
                    spThis.pD2D1SvgElement->InsertChildBefore(spNewChild.Get(), spReferenceChild.Get()).ThrowOnError();
                }
                finally
                {
                    spReferenceChild.Dispose();
                }
            }
            finally
            {
                spNewChild.Dispose();
            }
        }
        public unsafe void AppendChild(ISvgElement newChild)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgElement> spNewChild = default;
            try
            {
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(newChild, &spNewChild));
                // The reference unwrapped from newChild is released in finally whether or not the
                // append succeeds.
                spThis.pD2D1SvgElement->AppendChild(spNewChild.Get()).ThrowOnError();
            }
            finally
            {
                spNewChild.Dispose();
            }
        }
        public unsafe void ReplaceChild(ISvgElement newChild, ISvgElement oldChild)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgElement> spNewChild = default;
            try
            {
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(newChild, &spNewChild));
                ComPtr<ID2D1SvgElement> spOldChild = default;
                try
                {
                    PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(oldChild, &spOldChild));
                    // Both unwrapped references are held across the call and released afterwards,
                    // oldChild first.
                    spThis.pD2D1SvgElement->ReplaceChild(spNewChild.Get(), spOldChild.Get()).ThrowOnError();
                }
                finally
                {
                    spOldChild.Dispose();
                }
            }
            finally
            {
                spNewChild.Dispose();
            }
        }
        public unsafe void RemoveChild(ISvgElement oldChild)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgElement> spOldChild = default;
            try
            {
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgElement>(oldChild, &spOldChild));
                // A failing result from the native removal is thrown, and the unwrapped reference
                // is still released.
                spThis.pD2D1SvgElement->RemoveChild(spOldChild.Get()).ThrowOnError();
            }
            finally
            {
                spOldChild.Dispose();
            }
        }
        public unsafe ISvgElement CreateChild(string tagName)
        {
            using var spThis = AcquireSelfHandle();
            using ComPtr<ID2D1SvgElement> spNewChild = default;
            // Pins the tag name for the native call, which creates the new element under this one.
            fixed (char* pTagName = tagName)
            {
                spThis.pD2D1SvgElement->CreateChild(pTagName, spNewChild.GetAddressOf()).ThrowOnError();
            }
            // The wrapper is created before spNewChild releases its reference at the end of scope.
            return ComObjectRef.CreateRef<ISvgElement>(spNewChild).NotNull();
        }

        public unsafe string GetSpecifiedAttributeName(int index, out bool inherited)
        {
            using var spThis = AcquireSelfHandle();

            uint length;
            // Asks for the name length first, passing null for the inherited flag, so the string
            // can be sized exactly. A failing HRESULT here throws before any string is created.
            spThis.pD2D1SvgElement->GetSpecifiedAttributeNameLength((uint)index, &length, null).ThrowOnError();

            // The callback writes this local through a pointer carried in the state tuple, and it
            // is read after string.Create returns.
            BOOL isInherited;
            // The state tuple packs the element pointer, the index and the address of the local
            // flag. Each pointer is wrapped because pointer types cannot be tuple elements.
            string attributeName = string.Create((int)length, (spD2D1SvgElement: PointerToolkit.PtrOperators.__ptr(spThis.pD2D1SvgElement), index, pIsInherited: PointerToolkit.PtrOperators.__ptr(&isInherited)), static (dst, e) =>
            {
                fixed (char* pAttributeName = &dst.GetPinnableReference())
                {
                    // The buffer size is again the length plus one, for the string's trailing null
                    // char.
                    e.spD2D1SvgElement.Get()->GetSpecifiedAttributeName((uint)e.index, pAttributeName, (uint)dst.Length + 1, e.pIsInherited.Get()).ThrowOnError();
                }
            });
            // BOOL converts to bool here.
            inherited = isInherited;
            return attributeName;
        }
        public unsafe void RemoveAttribute(string name)
        {
            using var spThis = AcquireSelfHandle();
            fixed (char* pName = name)
            {
                spThis.pD2D1SvgElement->RemoveAttribute(pName).ThrowOnError();
            }
        }
        public unsafe void SetAttributeValue(string name, SvgAttributeStringType type, string value)
        {
            using var spThis = AcquireSelfHandle();
            fixed (char* pName = name)
            fixed (char* pValue = value)
            {
                // The managed string type is cast straight to the native enum, so their values
                // must line up.
                spThis.pD2D1SvgElement->SetAttributeValue(pName, (D2D1_SVG_ATTRIBUTE_STRING_TYPE)type, pValue).ThrowOnError();
            }
        }
        public unsafe void GetAttributeValue(string name, SvgAttributePodType type, Span<byte> value)
        {
            using var spThis = AcquireSelfHandle();
            fixed (char* pName = name)
            fixed (byte* pValue = &value.GetPinnableReference())
            {
                // Native code receives the span's length as the buffer size and fills the bytes
                // for the chosen type.
                spThis.pD2D1SvgElement->GetAttributeValue(pName, (D2D1_SVG_ATTRIBUTE_POD_TYPE)type, pValue, (uint)value.Length).ThrowOnError();
            }
        }
        public unsafe void SetAttributeValue(string name, SvgAttributePodType type, ReadOnlySpan<byte> value)
        {
            using var spThis = AcquireSelfHandle();
            fixed (char* pName = name)
            fixed (byte* pValue = &value.GetPinnableReference())
            {
                // The span's bytes are passed as they stand, with its length as the size.
                spThis.pD2D1SvgElement->SetAttributeValue(pName, (D2D1_SVG_ATTRIBUTE_POD_TYPE)type, pValue, (uint)value.Length).ThrowOnError();
            }
        }
        public unsafe PaintDotNet.ComponentModel.IObjectRef GetAttributeValueRef(string name, Type interfaceType)
        {
            using var spThis = AcquireSelfHandle();
            // Maps the managed interface type to its native interface ID. A type with no ID is
            // rejected before any native call.
            Guid? interfaceID = NativeInterfaceUtil.TryGetNativeInterfaceID(interfaceType);
            if (interfaceID is null)
            {
                throw new ArgumentException(interfaceType.FullName + " is not a valid interface type");
            }
            using ComPtr<IUnknown> spValue = default;
            fixed (char* pName = name)
            {
                // Passes the address of the Guid held in the nullable, which the check above
                // proves is non-null, and receives the attribute object as IUnknown.
                spThis.pD2D1SvgElement->GetAttributeValue(pName, interfaceID.DangerousGetAddressOfValueOrNull(), (void**)spValue.GetAddressOf()).ThrowOnError();
            }
            // The result is wrapped as interfaceType, so the caller gets the interface they asked
            // for.
            return ComObjectRef.CreateRef(spValue, interfaceType).NotNull();
        }
        public unsafe void SetAttributeValue(string name, ISvgAttribute value)
        {
            using var spThis = AcquireSelfHandle();
            ComPtr<ID2D1SvgAttribute> spValue = default;
            try
            {
                // Unwraps the managed attribute to its native pointer, which the finally block
                // releases even if setting the value throws.
                PaintDotNet.Interop.HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown<ID2D1SvgAttribute>(value, &spValue));
                fixed (char* pName = name)
                {
                    spThis.pD2D1SvgElement->SetAttributeValue(pName, spValue.Get()).ThrowOnError();
                }
            }
            finally
            {
                spValue.Dispose();
            }
        }

        /// <summary>
        /// Factory called by TryCreate once QueryInterface has succeeded.
        /// </summary>
        internal static unsafe D2D1SvgElement Create(ID2D1SvgElement* pObject)
        {
            return new D2D1SvgElement(pObject);
        }
        /// <summary>
        /// Builds a proxy over innerRef for the same native element.
        /// </summary>
        internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, ID2D1SvgElement* pObject, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new D2D1SvgElementProxy(innerRef, pObject, proxyOptions);
        }
    }
}
