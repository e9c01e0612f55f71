/*
 * Exposes a managed ISvgElement to native code through the ID2D1SvgElement COM interface, so
 * native callers can walk and edit an SVG element tree and its attributes. Each method fetches the
 * wrapped object with GetObject(), converts the native arguments into managed values (strings
 * through CD2D1SvgCcwUtil.ReadString, interface pointers through ComObjectRef.CreateRef, raw
 * buffers as spans), and forwards the call. Except for GetFactory, every public method catches
 * exceptions, hands them to ExceptionTunnel.SetException, and returns the exception's HResult or a
 * neutral value such as 0 or false. Out-pointers are cleared before the real work, so callers see
 * a defined value even when the call fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1SvgElement, ISvgElement>]
internal unsafe partial struct CD2D1SvgElementCcw
    : ID2D1SvgElement.Interface
{
    /// <summary>
    /// Unlike the other members, this has no try block of its own; it passes the struct by
    /// reference, along with its own type, to the shared resource wrapper helper.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1SvgElementCcw>(ref this, factory);

    public void GetDocument(ID2D1SvgDocument** document)
    {
        try
        {
            // The out-pointer is checked and then set to null first, so a caller always gets null
            // when there is no document or when a later step throws.
            Validate.IsNotNull(document);
            *document = null;
            using ISvgDocument? svgDocument = this.GetObject().GetDocument();
            // A null document is not an error: the method returns with *document still null.
            if (svgDocument is not null)
            {
                ComObject.GetIUnknown(svgDocument, document).ThrowOnError();
            }
        }
        catch (Exception ex)
        {
            // The method returns void, so the exception is only tunneled and no HRESULT reaches
            // the caller.
            ExceptionTunnel.SetException(ex);
        }
    }

    public HRESULT GetTagName(char* name, uint nameCount)
    {
        try
        {
            // CopyString's HRESULT is passed straight back, so a buffer problem reaches the caller
            // as that helper's failure code.
            return CD2D1SvgCcwUtil.CopyString(this.GetObject().TagName, name, nameCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public uint GetTagNameLength()
    {
        try
        {
            // Reports the length in UTF-16 chars, the same unit that GetTagName's nameCount uses;
            // on an exception the caller gets 0.
            return checked((uint)this.GetObject().TagName.Length);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    public BOOL IsTextContent()
    {
        try
        {
            // The managed bool converts implicitly to the native BOOL.
            return this.GetObject().IsTextContent;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return false;
        }
    }

    public void GetParent(ID2D1SvgElement** parent)
    {
        try
        {
            // ReturnElement writes the parent, or null if there is none, into the out-pointer.
            CD2D1SvgCcwUtil.ReturnElement(this.GetObject().GetParent(), parent);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public BOOL HasChildren()
    {
        try
        {
            return this.GetObject().HasChildren;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // A failure here looks like "no children" to the caller; the tunneled exception is the
            // only sign that something went wrong.
            return false;
        }
    }

    public void GetFirstChild(ID2D1SvgElement** child)
    {
        try
        {
            CD2D1SvgCcwUtil.ReturnElement(this.GetObject().GetFirstChild(), child);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void GetLastChild(ID2D1SvgElement** child)
    {
        try
        {
            CD2D1SvgCcwUtil.ReturnElement(this.GetObject().GetLastChild(), child);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public HRESULT GetPreviousChild(ID2D1SvgElement* referenceChild, ID2D1SvgElement** previousChild)
    {
        try
        {
            // The out-pointer is cleared before the reference child is wrapped, so a null or bad
            // reference child still leaves *previousChild null.
            Validate.IsNotNull(previousChild);
            *previousChild = null;
            using ISvgElement referenceChildSE = ComObjectRef.CreateRef<ISvgElement>(referenceChild).NotNull();
            // The element lookup is done by the managed object; a null result reaches the caller
            // as a null pointer with S_OK.
            ISvgElement? previousChildSE = this.GetObject().GetPreviousChild(referenceChildSE);
            CD2D1SvgCcwUtil.ReturnElement(previousChildSE, previousChild);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT GetNextChild(ID2D1SvgElement* referenceChild, ID2D1SvgElement** nextChild)
    {
        try
        {
            // Follows the same order as GetPreviousChild: validate and clear the out-pointer, wrap
            // the reference child, then look it up.
            Validate.IsNotNull(nextChild);
            *nextChild = null;
            using ISvgElement referenceChildSE = ComObjectRef.CreateRef<ISvgElement>(referenceChild).NotNull();
            ISvgElement? nextChildSE = this.GetObject().GetNextChild(referenceChildSE);
            CD2D1SvgCcwUtil.ReturnElement(nextChildSE, nextChild);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT InsertChildBefore(ID2D1SvgElement* newChild, ID2D1SvgElement* referenceChild)
    {
        try
        {
            using ISvgElement newChildSE = ComObjectRef.CreateRef<ISvgElement>(newChild).NotNull();
            using ISvgElement referenceChildSE = ComObjectRef.CreateRef<ISvgElement>(referenceChild);
            // The reference child, unlike newChild, is not passed through NotNull, so whatever
            // CreateRef yields for a null pointer is handed on as is.
            this.GetObject().InsertChildBefore(newChildSE, referenceChildSE);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT AppendChild(ID2D1SvgElement* newChild)
    {
        try
        {
            using ISvgElement newChildSE = ComObjectRef.CreateRef<ISvgElement>(newChild).NotNull();
            // The new child is wrapped and passed through NotNull; the wrapper is disposed after
            // the call, whatever the managed tree keeps of it.
            this.GetObject().AppendChild(newChildSE);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT ReplaceChild(ID2D1SvgElement* newChild, ID2D1SvgElement* oldChild)
    {
        try
        {
            using ISvgElement newChildSE = ComObjectRef.CreateRef<ISvgElement>(newChild).NotNull();
            using ISvgElement oldChildSE = ComObjectRef.CreateRef<ISvgElement>(oldChild).NotNull();
            // Both the new and old child go through NotNull before the replacement is forwarded.
            this.GetObject().ReplaceChild(newChildSE, oldChildSE);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT RemoveChild(ID2D1SvgElement* oldChild)
    {
        try
        {
            using ISvgElement oldChildSE = ComObjectRef.CreateRef<ISvgElement>(oldChild).NotNull();
            // The removal is forwarded once the old child has been wrapped; its outcome comes back
            // only as S_OK or a tunneled exception.
            this.GetObject().RemoveChild(oldChildSE);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT CreateChild(char* tagName, ID2D1SvgElement** newChild)
    {
        try
        {
            // *newChild is cleared before the tag name is read, so a failure in reading or
            // creating leaves it null.
            Validate.IsNotNull(newChild);
            *newChild = null;
            string tagNameS = CD2D1SvgCcwUtil.ReadString(tagName);
            CD2D1SvgCcwUtil.ReturnElement(this.GetObject().CreateChild(tagNameS), newChild);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public BOOL IsAttributeSpecified(char* name, BOOL* inherited)
    {
        try
        {
            // The inherited flag is optional; when it is given, it starts as false so that a
            // lookup failure leaves it false.
            if (inherited is not null)
            {
                *inherited = false;
            }
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            bool retInherited;
            bool retVal = this.GetObject().IsAttributeSpecified(nameS, out retInherited);
            // The flag is written only after the lookup succeeds, and only if the caller asked for
            // it.
            if (inherited is not null)
            {
                *inherited = retInherited;
            }
            return retVal;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On an exception the attribute is reported as not specified.
            return false;
        }
    }

    public uint GetSpecifiedAttributeCount()
    {
        try
        {
            // On an exception the caller gets 0, the same as for an element with no specified
            // attributes.
            return checked((uint)this.GetObject().SpecifiedAttributeCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    public HRESULT GetSpecifiedAttributeName(uint index, char* name, uint nameCount, BOOL* inherited)
    {
        try
        {
            if (inherited is not null)
            {
                *inherited = false;
            }
            // The checked cast turns an index above int.MaxValue, for example 0x80000000, into an
            // OverflowException, which the catch returns as its HResult.
            string attrName = this.GetObject().GetSpecifiedAttributeName(
                checked((int)index),
                out bool attrInherited);
            HRESULT hr = CD2D1SvgCcwUtil.CopyString(attrName, name, nameCount);
            // If copying the name fails, that failure is returned and the inherited flag stays
            // false.
            if (hr.FAILED)
            {
                return hr;
            }
            if (inherited is not null)
            {
                *inherited = attrInherited;
            }
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Looks up the same name as GetSpecifiedAttributeName for a given index, so a caller can size
    /// the buffer before fetching the name itself.
    /// </summary>
    public HRESULT GetSpecifiedAttributeNameLength(uint index, uint* nameLength, BOOL* inherited)
    {
        try
        {
            // nameLength is required here, unlike the inherited flag; both are cleared before the
            // lookup.
            Validate.IsNotNull(nameLength);
            *nameLength = 0;
            if (inherited is not null)
            {
                *inherited = false;
            }
            string attrName = this.GetObject().GetSpecifiedAttributeName(
                checked((int)index),
                out bool attrInherited);
            *nameLength = checked((uint)attrName.Length);
            if (inherited is not null)
            {
                *inherited = attrInherited;
            }
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT RemoveAttribute(char* name)
    {
        try
        {
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            this.GetObject().RemoveAttribute(nameS);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT SetTextValue(char* name, uint nameCount)
    {
        try
        {
            // A null pointer is allowed only when nameCount is 0; a zero-length span over null is
            // valid.
            if (nameCount != 0)
            {
                Validate.IsNotNull(name);
            }
            ReadOnlySpan<char> chars = new(name, checked((int)nameCount));
            // Drops one trailing null char if there is one: nameCount 6 over "hello\0" yields
            // "hello", while 5 over "hello" keeps all five chars.
            if (chars.Length > 0 && chars[^1] == 0)
            {
                chars = chars[..^1];
            }
            // ToString copies the chars into a managed string before the property is set.
            this.GetObject().TextValue = chars.ToString();
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT GetTextValue(char* name, uint nameCount)
    {
        try
        {
            var obj = this.GetObject();
            // A non-text element gets E_INVALIDARG and the buffer is not touched.
            if (!obj.IsTextContent)
            {
                return HRESULT.E_INVALIDARG;
            }
            return CD2D1SvgCcwUtil.CopyString(obj.TextValue, name, nameCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public uint GetTextValueLength()
    {
        try
        {
            // Unlike GetTextValue, this does not check IsTextContent and returns whatever length
            // TextValue has.
            return checked((uint)this.GetObject().TextValue.Length);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    public HRESULT SetAttributeValue(char* name, ID2D1SvgAttribute* value)
    {
        try
        {
            // The attribute interface goes through NotNull, so a null value pointer does not reach
            // the managed setter.
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            using ISvgAttribute valueSA = ComObjectRef.CreateRef<ISvgAttribute>(value).NotNull();
            this.GetObject().SetAttributeValue(nameS, valueSA);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public overload with the same parameters.
    /// </summary>
    private HRESULT SetAttributeValue13(char* name, ID2D1SvgAttribute* value)
        => this.SetAttributeValue(name, value);

    public HRESULT SetAttributeValue(
        char* name,
        D2D1_SVG_ATTRIBUTE_POD_TYPE type,
        void* value,
        uint valueSizeInBytes)
    {
        try
        {
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            // A null value pointer is accepted only when valueSizeInBytes is 0; otherwise
            // validation throws and its HResult is returned.
            if (valueSizeInBytes != 0)
            {
                Validate.IsNotNull(value);
            }
            // The native enum is cast by value to SvgAttributePodType, and the caller's bytes are
            // handed over as a read-only span without copying.
            this.GetObject().SetAttributeValue(
                nameS,
                (SvgAttributePodType)type,
                new ReadOnlySpan<byte>(value, checked((int)valueSizeInBytes)));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public POD overload.
    /// </summary>
    private HRESULT SetAttributeValue14(
        char* name,
        D2D1_SVG_ATTRIBUTE_POD_TYPE type,
        void* value,
        uint valueSizeInBytes)
        => this.SetAttributeValue(name, type, value, valueSizeInBytes);

    public HRESULT SetAttributeValue(char* name, D2D1_SVG_ATTRIBUTE_STRING_TYPE type, char* value)
    {
        try
        {
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            string valueS = CD2D1SvgCcwUtil.ReadString(value);
            // The native string-type enum is cast by value to SvgAttributeStringType before both
            // strings are forwarded.
            this.GetObject().SetAttributeValue(nameS, (SvgAttributeStringType)type, valueS);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public string overload.
    /// </summary>
    private HRESULT SetAttributeValue15(
        char* name,
        D2D1_SVG_ATTRIBUTE_STRING_TYPE type,
        char* value)
        => this.SetAttributeValue(name, type, value);

    public HRESULT GetAttributeValue(char* name, Guid* riid, void** value)
    {
        try
        {
            // riid and value must both be non-null; *value is then cleared so a failed lookup or
            // query leaves it null.
            Validate.Begin().IsNotNull(riid).IsNotNull(value).Check();
            *value = null;
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            // The attribute is fetched as ISvgAttribute, and GetIUnknown then hands back the
            // interface the caller requested through riid, returning that step's HRESULT.
            using var valueSARef = this.GetObject().GetAttributeValueRef(nameS, typeof(ISvgAttribute));
            return ComObject.GetIUnknown(valueSARef, *riid, value);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public interface-returning overload.
    /// </summary>
    private HRESULT GetAttributeValue13(char* name, Guid* riid, void** value)
        => this.GetAttributeValue(name, riid, value);

    public HRESULT GetAttributeValue(
        char* name,
        D2D1_SVG_ATTRIBUTE_POD_TYPE type,
        void* value,
        uint valueSizeInBytes)
    {
        try
        {
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            // As with the setter, a null buffer is allowed only when its size is 0.
            if (valueSizeInBytes != 0)
            {
                Validate.IsNotNull(value);
            }
            // The managed object fills the caller's buffer in place through a writable span that
            // is exactly valueSizeInBytes long.
            this.GetObject().GetAttributeValue(
                nameS,
                (SvgAttributePodType)type,
                new Span<byte>(value, checked((int)valueSizeInBytes)));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public POD getter.
    /// </summary>
    private HRESULT GetAttributeValue14(
        char* name,
        D2D1_SVG_ATTRIBUTE_POD_TYPE type,
        void* value,
        uint valueSizeInBytes)
        => this.GetAttributeValue(name, type, value, valueSizeInBytes);

    public HRESULT GetAttributeValue(
        char* name,
        D2D1_SVG_ATTRIBUTE_STRING_TYPE type,
        char* value,
        uint valueCount)
    {
        try
        {
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            // The attribute text is fetched and copied into the caller's buffer of valueCount
            // chars; CopyString's result is returned.
            return CD2D1SvgCcwUtil.CopyString(this.GetObject().GetAttributeValue(nameS, (SvgAttributeStringType)type), value, valueCount);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// Forwards unchanged to the public string getter.
    /// </summary>
    private HRESULT GetAttributeValue15(
        char* name,
        D2D1_SVG_ATTRIBUTE_STRING_TYPE type,
        char* value,
        uint valueCount)
        => this.GetAttributeValue(name, type, value, valueCount);

    public HRESULT GetAttributeValueLength(char* name, D2D1_SVG_ATTRIBUTE_STRING_TYPE type, uint* valueLength)
    {
        try
        {
            // The length out-pointer is required and starts at 0, so it reads 0 if the lookup
            // throws.
            Validate.IsNotNull(valueLength);
            *valueLength = 0;
            string nameS = CD2D1SvgCcwUtil.ReadString(name);
            // Uses the same lookup as the string getter, so a caller can size its buffer before
            // fetching the text.
            string attrText = this.GetObject().GetAttributeValue(nameS, (SvgAttributeStringType)type);
            *valueLength = checked((uint)attrText.Length);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
