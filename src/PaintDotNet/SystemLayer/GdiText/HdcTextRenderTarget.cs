/*
 * Wraps a caller-supplied device context together with the colors and modes GdiFontRenderer
 * applies when drawing to it. The handle is not owned: GetHdc hands back the stored value,
 * ReleaseHdc only checks that the same value came back, and Dispose does nothing, so the caller
 * keeps the DC alive and deletes it.
 */
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.SystemLayer.GdiText
{
    internal sealed class HdcTextRenderTarget
        : ThreadAffinitizedObjectBase, IHdcTextRenderTarget
    {
        private IntPtr hdc;
        private HdcRenderMode renderMode;
        private uint foreColor;
        private uint backColor;
        private HdcBackgroundMode backMode;

        public IntPtr Hdc
        {
            get
            {
                this.VerifyAccess();
                return this.hdc;
            }
        }

        public IntPtr GetHdc()
        {
            this.VerifyAccess();
            return this.hdc;
        }

        /// <summary>
        /// A handle other than the stored one throws ArgumentException; nothing is released either
        /// way.
        /// </summary>
        public void ReleaseHdc(IntPtr hdc)
        {
            this.VerifyAccess();

            if (hdc != this.hdc)
            {
                throw new ArgumentException(string.Format("The wrong hdc was returned. hdc={0} but expected {1}", hdc, this.hdc));
            }
        }

        /// <summary>
        /// Colors are in 0x00RRGGBB order, which GdiFontRenderer swaps to COLORREF order. The
        /// setters check thread access, but the getters don't.
        /// </summary>
        public uint ForeColor
        {
            get
            {
                return this.foreColor;
            }

            set
            {
                this.VerifyAccess();
                this.foreColor = value;
            }
        }

        public uint BackColor
        {
            get
            {
                return this.backColor;
            }

            set
            {
                this.VerifyAccess();
                this.backColor = value;
            }
        }

        public HdcBackgroundMode BackMode
        {
            get
            {
                return this.backMode;
            }

            set
            {
                this.VerifyAccess();
                this.backMode = value;
            }
        }

        public HdcRenderMode RenderMode
        {
            get
            {
                return this.renderMode;
            }

            set
            {
                this.VerifyAccess();
                this.renderMode = value;
            }
        }

        /// <summary>
        /// Defaults to Specific mode with black text on an opaque white background.
        /// </summary>
        public HdcTextRenderTarget(IntPtr hdc)
            : this(hdc, HdcRenderMode.Specific, 0x00000000, 0x00ffffff, HdcBackgroundMode.Opaque)
        {
        }

        public HdcTextRenderTarget(IntPtr hdc, HdcRenderMode renderMode, uint foreColor, uint backColor, HdcBackgroundMode backMode)
        {
            this.hdc = hdc;
            this.renderMode = renderMode;
            this.foreColor = foreColor;
            this.backColor = backColor;
            this.backMode = backMode;
        }

        public void Dispose()
        {
        }
    }
}
