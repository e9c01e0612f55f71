/*
 * Wraps an ISvgElement so tree navigation, attribute access and text access are all forwarded to
 * the wrapped element through InnerRef, with each argument, out value and result passed along
 * unchanged. The internal factory casts an untyped reference to ISvgElement and builds the proxy.
 * Elements returned from navigation calls come straight from the wrapped element rather than being
 * wrapped here.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class SvgElementProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef is not an ISvgElement, before the base
            // constructor ever sees it.
            return new SvgElementProxy((ISvgElement)objectRef, proxyOptions);
        }
    }

    public class SvgElementProxy
        : ObjectRefProxy<ISvgElement>,
          ISvgElement
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SvgElementProxy(ISvgElement objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public bool HasChildren
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.HasChildren;
        }

        public bool IsTextContent
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.IsTextContent;
        }

        public int SpecifiedAttributeCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.SpecifiedAttributeCount;
        }

        public string TagName
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.TagName;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetAttributeValue(string name, SvgAttributeStringType type)
        {
            return InnerRef.GetAttributeValue(name, type);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgDocument GetDocument()
        {
            return InnerRef.GetDocument();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetFirstChild()
        {
            return InnerRef.GetFirstChild();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetLastChild()
        {
            return InnerRef.GetLastChild();
        }

        /// <summary>
        /// This proxy does not check that referenceChild belongs to this element; it is handed over
        /// unchanged and the wrapped element decides how to treat it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetNextChild(ISvgElement referenceChild)
        {
            return InnerRef.GetNextChild(referenceChild);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetParent()
        {
            return InnerRef.GetParent();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISvgElement GetPreviousChild(ISvgElement referenceChild)
        {
            return InnerRef.GetPreviousChild(referenceChild);
        }

        /// <summary>
        /// index is not range-checked here, so an out-of-range value reaches the wrapped element as
        /// given; the out flag is whatever that call writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetSpecifiedAttributeName(int index, out bool inherited)
        {
            return InnerRef.GetSpecifiedAttributeName(index, out inherited);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string GetTextValue()
        {
            return InnerRef.GetTextValue();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsAttributeSpecified(string name, out bool inherited)
        {
            return InnerRef.IsAttributeSpecified(name, out inherited);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetAttributeValue(string name, SvgAttributeStringType type, string value)
        {
            InnerRef.SetAttributeValue(name, type, value);
        }

        /// <summary>
        /// The parameter is named name but is passed as the single argument of the wrapped
        /// SetTextValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetTextValue(string name)
        {
            InnerRef.SetTextValue(name);
        }

        /// <summary>
        /// pValue and valueSizeInBytes reach the wrapped call unchecked, so the caller is
        /// responsible for a buffer of at least that many bytes that stays valid for the whole
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeGetAttributeValue(string name, 
                                                   SvgAttributePodType type,
                                                   void* pValue, 
                                                   int valueSizeInBytes)
        {
            InnerRef.UnsafeGetAttributeValue(name, type, pValue, valueSizeInBytes);
        }

        /// <summary>
        /// Same pointer contract as the getter above: the caller keeps the buffer alive and sized
        /// for the duration of the call, as nothing here copies or validates it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeSetAttributeValue(string name,
                                                   SvgAttributePodType type,
                                                   void* pValue,
                                                   int valueSizeIntBytes)
        {
            InnerRef.UnsafeSetAttributeValue(name, type, pValue, valueSizeIntBytes);
        }

        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }
            
        /// <summary>
        /// Casting InnerRef to IFactoryProperty picks that interface's base-typed Factory, distinct
        /// from the IDirect2DFactory1 property above.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
