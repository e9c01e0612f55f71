/*
 * Node of an SVG tree that can walk to its document, parent and children, change its child list,
 * and read and write attributes. Attributes come in three forms, matching the overload groups:
 * strings with a string type, plain values copied through byte spans with a POD type, and
 * attribute objects fetched by interface type. Each Get form returns the value, and each Try form
 * returns a bool in its place.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <see cref="ID2D1SvgElement"/>.
/// </summary>
[NativeInterface<ID2D1SvgElement>]
public interface ISvgElement
    : IDirect2DResource,
      IInternalImpl
{
    bool IsTextContent { get; }

    bool HasChildren { get; }

    int SpecifiedAttributeCount { get; }

    [AllowNull]
    string TextValue { get; set; }

    string TagName { get; }

    ISvgDocument GetDocument();

    ISvgElement? GetParent();

    ISvgElement? GetFirstChild();

    ISvgElement? GetLastChild();

    ISvgElement? GetPreviousChild(ISvgElement? referenceChild);

    ISvgElement? GetNextChild(ISvgElement? referenceChild);

    /// <summary>
    /// When referenceChild is null, the new child goes at the end, as with AppendChild.
    /// </summary>
    void InsertChildBefore(ISvgElement newChild, ISvgElement? referenceChild = null);

    void AppendChild(ISvgElement newChild);

    void ReplaceChild(ISvgElement newChild, ISvgElement oldChild);

    void RemoveChild(ISvgElement oldChild);

    ISvgElement CreateChild(string tagName);

    bool IsAttributeSpecified(string name, out bool inherited);

    string GetSpecifiedAttributeName(int index, out bool inherited);

    void RemoveAttribute(string name);

    string GetAttributeValue(string name, SvgAttributeStringType type);

    bool TryGetAttributeValue(
        string name,
        SvgAttributeStringType type,
        [NotNullWhen(true)] out string? value);

    void SetAttributeValue(
        string name,
        SvgAttributeStringType type,
        string value);

    /// <summary>
    /// POD values travel as raw bytes, so the caller sizes the span to the structure that type
    /// names.
    /// </summary>
    void GetAttributeValue(
        string name,
        SvgAttributePodType type,
        Span<byte> value);

    bool TryGetAttributeValue(
        string name,
        SvgAttributePodType type,
        Span<byte> value);

    void SetAttributeValue(
        string name,
        SvgAttributePodType type,
        ReadOnlySpan<byte> value);

    /// <summary>
    /// interfaceType names the managed interface the attribute object is requested as, for example
    /// typeof(ISvgPaint).
    /// </summary>
    IObjectRef GetAttributeValueRef(
        string name,
        Type interfaceType);

    bool TryGetAttributeValueRef(
        string name,
        Type interfaceType,
        [NotNullWhen(true)] out IObjectRef? valueRef);

    void SetAttributeValue(
        string name,
        ISvgAttribute value);
}
