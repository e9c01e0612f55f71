/*
 * Wraps an SVG element in a proxy. ISvgElementProxyFactory builds an ISvgElementProxy from a
 * general IObjectRef, and the proxy forwards tree navigation, child editing and attribute access
 * to InnerRef. Each member calls the proxy's VerifyNotDisposed before the inner call, so that
 * check comes before any inner state is read or changed. Elements, documents and attribute
 * references returned by the inner element come back as they are and are not wrapped in new
 * proxies here. Arguments, including other ISvgElement values and spans, also pass through
 * unchanged.
 */
using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISvgElementProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef does not implement ISvgElement, so
        /// the factory must only be used with such references.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISvgElementProxy((ISvgElement)objectRef, proxyOptions);
        }
    }

    internal sealed class ISvgElementProxy
        : ObjectRefProxy<ISvgElement>,
        ISvgElement
    {
        /// <summary>
        /// The wrapped element is checked after the base has stored it. Later calls check the proxy
        /// instead of the inner element.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElementProxy(ISvgElement objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public bool HasChildren
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.HasChildren;
            }
        }

        public bool IsTextContent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.IsTextContent;
            }
        }

        /// <summary>
        /// Forwarded as is; the proxy does not use this count to bound the index passed to
        /// GetSpecifiedAttributeName.
        /// </summary>
        public int SpecifiedAttributeCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SpecifiedAttributeCount;
            }
        }

        public string TagName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TagName;
            }
        }
        /// <summary>
        /// TextValue is the only writable property here. Both accessors call VerifyNotDisposed
        /// first, so a set on a disposed proxy never reaches the inner element.
        /// </summary>
        public string TextValue
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TextValue;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.TextValue = value;
            }
        }

        /// <summary>
        /// The child is forwarded exactly as given. If it is itself a proxy, the inner element
        /// receives the proxy, not its InnerRef.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AppendChild(ISvgElement newChild)
        {
            VerifyNotDisposed();
            InnerRef.AppendChild(newChild);
        }

        /// <summary>
        /// The result may be null, as the return type allows, and is passed back without a check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? CreateChild(string tagName)
        {
            VerifyNotDisposed();
            return InnerRef.CreateChild(tagName);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetAttributeValue(string name, SvgAttributeStringType type)
        {
            VerifyNotDisposed();
            return InnerRef.GetAttributeValue(name, type);
        }

        /// <summary>
        /// The caller owns the buffer, and the span is forwarded without a size check. Any length
        /// rule for the chosen type is left to the inner element.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetAttributeValue(string name, SvgAttributePodType type, Span<byte> value)
        {
            VerifyNotDisposed();
            InnerRef.GetAttributeValue(name, type, value);
        }

        /// <summary>
        /// The inner element's IObjectRef is returned as is; the proxy does not use interfaceType
        /// itself or cast the result to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetAttributeValueRef(string name, Type interfaceType)
        {
            VerifyNotDisposed();
            return InnerRef.GetAttributeValueRef(name, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocument GetDocument()
        {
            VerifyNotDisposed();
            return InnerRef.GetDocument();
        }

        /// <summary>
        /// The first and last child, like every navigation result in this class, come straight from
        /// the inner element and may be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetFirstChild()
        {
            VerifyNotDisposed();
            return InnerRef.GetFirstChild();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetLastChild()
        {
            VerifyNotDisposed();
            return InnerRef.GetLastChild();
        }

        /// <summary>
        /// The reference child is forwarded unchanged, and the inner element resolves the sibling.
        /// Calling this repeatedly yields inner results, not new proxies made by this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetNextChild(ISvgElement referenceChild)
        {
            VerifyNotDisposed();
            return InnerRef.GetNextChild(referenceChild);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetParent()
        {
            VerifyNotDisposed();
            return InnerRef.GetParent();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement? GetPreviousChild(ISvgElement referenceChild)
        {
            VerifyNotDisposed();
            return InnerRef.GetPreviousChild(referenceChild);
        }

        /// <summary>
        /// The out flag is assigned by the inner call. The index is forwarded without a range
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string? GetSpecifiedAttributeName(int index, out bool inherited)
        {
            VerifyNotDisposed();
            return InnerRef.GetSpecifiedAttributeName(index, out inherited);
        }

        /// <summary>
        /// The null default is applied here and passed on explicitly, so the inner implementation's
        /// own default is never consulted.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void InsertChildBefore(ISvgElement newChild, ISvgElement? referenceChild = null)
        {
            VerifyNotDisposed();
            InnerRef.InsertChildBefore(newChild, referenceChild);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsAttributeSpecified(string name, out bool inherited)
        {
            VerifyNotDisposed();
            return InnerRef.IsAttributeSpecified(name, out inherited);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveAttribute(string name)
        {
            VerifyNotDisposed();
            InnerRef.RemoveAttribute(name);
        }

        /// <summary>
        /// A null oldChild is allowed by the signature and forwarded as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void RemoveChild(ISvgElement? oldChild)
        {
            VerifyNotDisposed();
            InnerRef.RemoveChild(oldChild);
        }

        /// <summary>
        /// Both arguments are forwarded in the same order; a null oldChild is passed on unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceChild(ISvgElement newChild, ISvgElement? oldChild)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceChild(newChild, oldChild);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetAttributeValue(string name, SvgAttributeStringType type, string? value)
        {
            VerifyNotDisposed();
            InnerRef.SetAttributeValue(name, type, value);
        }

        /// <summary>
        /// The raw bytes are forwarded without checking that their length suits the given type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetAttributeValue(string name, SvgAttributePodType type, ReadOnlySpan<byte> value)
        {
            VerifyNotDisposed();
            InnerRef.SetAttributeValue(name, type, value);
        }

        /// <summary>
        /// The attribute object is passed through, including when it is a proxy such as
        /// ISvgAttributeProxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetAttributeValue(string name, ISvgAttribute value)
        {
            VerifyNotDisposed();
            InnerRef.SetAttributeValue(name, value);
        }

        /// <summary>
        /// NotNullWhen(true) tells nullable analysis that value is non-null after a true result.
        /// The proxy passes the out parameter straight through, so the inner call alone assigns it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetAttributeValue(string name, SvgAttributeStringType type, [NotNullWhen(true)] out string? value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetAttributeValue(name, type, out value);
        }

        /// <summary>
        /// The bool result comes from the inner element. The proxy does not clear or fill the span
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetAttributeValue(string name, SvgAttributePodType type, Span<byte> value)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetAttributeValue(name, type, value);
        }

        /// <summary>
        /// As with the string overload, valueRef is assigned only by the inner call, and
        /// NotNullWhen(true) covers it for nullable analysis.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetAttributeValueRef(string name, Type interfaceType, [NotNullWhen(true)] out IObjectRef? valueRef)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetAttributeValueRef(name, interfaceType, out valueRef);
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The pointer and the HRESULT pass through untouched, so the caller must check the result
        /// code.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// Because this member is explicit, reaching the inner implementation needs the cast of
        /// InnerRef to IInternalImpl.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
