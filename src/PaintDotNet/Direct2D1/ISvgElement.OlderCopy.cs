/*
 * Declares one node of an SVG element tree. It offers navigation to the parent, children and
 * siblings, the tag name and text content, and attribute access either as strings or as plain
 * values through raw pointers.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("ac7b67a6-183e-49c1-a823-0ebe40b0db29")]
    public interface ISvgElement : IResource
    {
        ISvgDocument GetDocument();

        string TagName { get; }

        bool IsTextContent { get; }

        ISvgElement? GetParent();

        bool HasChildren { get; }

        ISvgElement? GetFirstChild();

        ISvgElement? GetLastChild();

        /// <summary>
        /// referenceChild must be a child of this element; starting from GetFirstChild and calling
        /// GetNextChild walks the children in order.
        /// </summary>
        ISvgElement? GetPreviousChild(ISvgElement referenceChild);

        ISvgElement GetNextChild(ISvgElement referenceChild);

        bool IsAttributeSpecified(string name, out bool inherited);

        int SpecifiedAttributeCount { get; }

        /// <summary>
        /// Valid indexes run from 0 to SpecifiedAttributeCount minus 1.
        /// </summary>
        string GetSpecifiedAttributeName(int index, out bool inherited);

        string GetTextValue();

        void SetTextValue(string name);

        string GetAttributeValue(string name, SvgAttributeStringType type);

        void SetAttributeValue(string name, SvgAttributeStringType type, string value);

        /// <summary>
        /// pValue must point to valueSizeInBytes bytes laid out as the given pod type expects, for
        /// example 4 bytes for Float.
        /// </summary>
        unsafe void UnsafeGetAttributeValue(string name, SvgAttributePodType type, void* pValue, int valueSizeInBytes);

        unsafe void UnsafeSetAttributeValue(string name, SvgAttributePodType type, void* pValue, int valueSizeIntBytes);
    }
}
