/*
 * Holds a device context's HDC for one scope: the constructor takes it with GetHdc, Dispose zeroes
 * Value and releases it, and the struct converts implicitly to nint.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace PaintDotNet.Drawing
{
    internal ref struct HdcScope
    {
        private IDeviceContext dc;

        public nint Value { get; private set; }

        internal HdcScope(IDeviceContext dc)
        {
            this.dc = dc;
            this.Value = this.dc.GetHdc();
        }

        public void Dispose()
        {
            // A scope already disposed or default-constructed has a null dc, so Dispose then does
            // nothing.
            if (dc is not null)
            {
                Value = IntPtr.Zero;
                dc.ReleaseHdc();
                dc = null!;
            }
        }

        public static implicit operator nint(HdcScope scope)
        {
            return scope.Value;
        }
    }
}
