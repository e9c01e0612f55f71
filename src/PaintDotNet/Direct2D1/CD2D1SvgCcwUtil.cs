/*
 * Helpers for the SVG COM wrappers. CopyString writes a managed string into a caller's buffer as
 * null-terminated UTF-16, ReadString reads one back, and ReturnElement clears the out-pointer and
 * then fills it from a managed element.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;
internal static unsafe partial class CD2D1SvgCcwUtil
{
    public static HRESULT CopyString(string value, char* buffer, uint bufferCount)
    {
        if (bufferCount == 0)
        {
            return HRESULT.E_INVALIDARG;
        }

        Validate.IsNotNull(buffer);

        // The terminator needs one extra slot, so "abc" needs a bufferCount of at least 4; with 3,
        // nothing is written.
        if (bufferCount < value.Length + 1)
        {
            return HRESULT.E_NOT_SUFFICIENT_BUFFER;
        }

        Span<char> span = new(buffer, value.Length + 1);
        value.AsSpan().CopyTo(span);
        span[value.Length] = '\0';
        return HRESULT.S_OK;
    }

    public static string ReadString(char* value, string valueName)
    {
        Validate.IsNotNull(value, valueName);
        return new string(value);
    }

    public static void ReturnElement(
        ISvgElement? element,
        ID2D1SvgElement** ppElement)
    {
        Validate.IsNotNull(ppElement);
        *ppElement = null;

        if (element is null)
        {
            return;
        }

        // The element is disposed after GetIUnknown writes the pointer, so callers pass ownership
        // of their reference here.
        using (element)
        {
            element.GetIUnknown<ID2D1SvgElement>(ppElement).ThrowOnError();
        }
    }
}
