/*
 * Holds an HDC taken from an IDeviceContext and releases it on Dispose. Being a ref struct, it
 * lives only on the stack, which suits using blocks.
 */
using PaintDotNet.Interop;
using System;
using System.Drawing;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Drawing
{
    internal ref struct HdcScope
        : IDisposable
    {
        private IDeviceContext dc;
        public nint Value { get; private set; }

        internal HdcScope(IDeviceContext dc)
        {
            this.dc = dc;
            this.Value = this.dc.GetHdc();
        }

        /// <summary>
        /// A second Dispose, or one on a default instance, does nothing because dc is null.
        /// </summary>
        public void Dispose()
        {
            if (dc is not null)
            {
                Value = nint.Zero;
                dc.ReleaseHdc();
                dc = null!;
            }
        }

        public static implicit operator nint(HdcScope scope)
        {
            return scope.Value;
        }

        public static implicit operator HDC(HdcScope scope)
        {
            return (HDC)scope.Value;

        }
    }
}
