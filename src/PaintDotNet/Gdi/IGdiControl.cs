/*
 * The subset of a WinForms control that GDI painting code uses: disposal and handle state, client
 * size, styles, invalidation and paint hooks.
 */
using PaintDotNet.Rendering;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Gdi
{
    internal interface IGdiControl
    {
        bool IsDisposed { get; }
        System.Drawing.Size ClientSize { get; }
        bool IsHandleCreated { get; }
        IntPtr Handle { get; }
        void SetStyle(ControlStyles style, bool value);
        /// <summary>
        /// Called with the update rectangle before painting. Cancel is passed by reference, so the
        /// control can set it and the caller reads the result back.
        /// </summary>
        void OnBeforeGdiPaint(RectInt32 updateRect, ref bool cancel);
        void OnGdiPaint(IGdiPaintContext ctx);
        void OnGdiPrint(IGdiPaintContext ctx);
        void Invalidate(bool includeChildren);
        void Invalidate(RectInt32 rect, bool includeChildren);
    }
}
